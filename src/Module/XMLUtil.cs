using System;
using System.Collections;
using System.Windows.Forms;

namespace ZC_Word_Plugin.Module
{
    class XMLUtil
    {
     
        /// <summary>
        /// Reads an XML reply and returns its application names keyed by position. On malformed XML
        /// or a missing path, the error is logged and the table comes back with only the entries
        /// added before the failure, which may be none.
        /// </summary>
        public static Hashtable getApplicationsList(string xmlString)
        {
            Hashtable AppHashTable = new Hashtable();
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, the parser fetches no external DTDs or entities while it loads
                // the server reply.
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);
                System.Xml.XmlNode result = doc.DocumentElement.SelectSingleNode("/response/result/application_list/applications");
                int applicationno = 1;
                // If the applications node is absent, SelectSingleNode returns null and this loop
                // throws into the catch, so the result is an empty table rather than an exception.
                foreach (System.Xml.XmlNode application in result.ChildNodes)
                {
                    foreach (System.Xml.XmlNode item in application)
                    {
                        if (item.Name == "application_name")
                        {
                            // Keys run "app1", "app2", … in document order, so the key reflects
                            // position and not the application itself. The first three names
                            // become app1, app2 and app3.
                            AppHashTable.Add("app" + applicationno, item.InnerText);
                            applicationno++;
                        }
                    }
                }
                doc = null;
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "getApplicationsList", "error", "");
            }
            return AppHashTable;
        }

        /// <summary>
        /// Reads an XML reply listing forms and returns their names keyed by position. Failures are
        /// logged and never rethrown.
        /// </summary>
        public static Hashtable getFormsList(string xmlString)
        {
            Hashtable formHashTable = new Hashtable();
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(xmlString);
                // The entire reply is written to the log before it is parsed.
                CommonModule.LogTheMessage(doc.InnerXml, "getFormsList","","");
                System.Xml.XmlNode forms = doc.DocumentElement.SelectSingleNode("/response/application/formlist");
                int formNo = 1;
                foreach (System.Xml.XmlNode form in forms.ChildNodes)
                {
                    foreach (System.Xml.XmlNode item in form)
                    {
                        if (item.Name == "application_name")
                        {
                            // This collects "application_name" children under each form, with keys
                            // "app1", "app2", … in the same way as the application list.
                            formHashTable.Add("app" + formNo, item.InnerText);
                            formNo++;
                        }
                    }
                }
                doc = null;
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "getFormsList", "error", "");
            }
            return formHashTable;
        }
        internal static System.Xml.XmlNode AddChild(System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement xmlParentNode, string sNodeName, string sValue)
        {
            System.Xml.XmlElement nodeObj = null;
            System.Xml.XmlNode txtNode = null;
            //create the new element
            nodeObj = xmlDoc.CreateElement(sNodeName);
            //create the text node
            txtNode = xmlDoc.CreateTextNode(sValue);
            //add the text node to the new element
            nodeObj.AppendChild(txtNode);
            //append the new node to the end of the passed parent node
            return xmlParentNode.AppendChild(nodeObj);
        }

        /// <summary>
        /// The value is wrapped in CDATA so that markup characters are kept without being escaped
        /// as entities.
        /// </summary>
        public static System.Xml.XmlNode AddCDATAChild(ref System.Xml.XmlDocument xmlDoc, ref System.Xml.XmlElement xmlParentNode, string sNodeName, string sValue)
        {
            System.Xml.XmlElement nodeObj = null;
            System.Xml.XmlCDataSection cDataObj = null;
            //create the new element
            nodeObj = xmlDoc.CreateElement(sNodeName);
            //create the CDATA section
            cDataObj = xmlDoc.CreateCDataSection(sValue);
            //add the CDATA section to the new element
            nodeObj.AppendChild(cDataObj);
            //append the new node to the end of the passed parent node
            return xmlParentNode.AppendChild(nodeObj);
        }

        internal static void AddAttrib(System.Xml.XmlDocument xmlDoc, System.Xml.XmlNode xmlParentNode, string sNodeName, string sValue)
        {
            System.Xml.XmlAttribute atrObj = null;
            //create the new attribute
            atrObj = xmlDoc.CreateAttribute(sNodeName);
            //set the value
            atrObj.Value = sValue;
            //create the attrib on the  parent
            xmlParentNode.Attributes.Append(atrObj);
        }
        public static void AddAttrib(ref System.Xml.XmlDocument xmlDoc, ref System.Xml.XmlElement xmlParentNode, string sNodeName, string sValue)
        {
            System.Xml.XmlAttribute atrObj = null;
            //create the new attribute
            atrObj = xmlDoc.CreateAttribute(sNodeName);
            //set the value
            atrObj.Value = sValue;
            //create the attrib on the  parent
            xmlParentNode.Attributes.Append(atrObj);
        }

        public static System.Xml.XmlNode AddChild(ref System.Xml.XmlDocument xmlDoc, ref System.Xml.XmlNode xmlParentNode, string sNodeName, string sValue)
        {
            System.Xml.XmlElement nodeObj = null;
            System.Xml.XmlNode txtNode = null;
            //create the new element
            nodeObj = xmlDoc.CreateElement(sNodeName);
            //create the text node
            txtNode = xmlDoc.CreateTextNode(sValue);
            //add the text node to the new element
            nodeObj.AppendChild(txtNode);
            //append the new node to the end of the passed parent node
            return xmlParentNode.AppendChild(nodeObj);
        }
        /// <summary>
        /// Builds a document holding a utf-8 XML declaration followed by a single empty root
        /// element, which the AddChild and AddAttrib helpers then fill.
        /// </summary>
        public static System.Xml.XmlDocument createRoot(string rootName)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                System.Xml.XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                System.Xml.XmlElement root = doc.CreateElement(rootName);
                // DocumentElement is still null here, so InsertBefore places the declaration as
                // the first child, ahead of the root appended next.
                doc.InsertBefore(xmldecl, doc.DocumentElement);
                doc.AppendChild(root);
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "createRoot", "error", "");

            }
            return doc;
        }
        internal static System.Xml.XmlNode AddChild(System.Xml.XmlDocument xmlDocObj, System.Xml.XmlNode xmlNodeObj, string sNodeName, string sValue)
        {
            System.Xml.XmlElement elementObj = null;
            System.Xml.XmlNode txtNode = null;
            //create the new element
            elementObj = xmlDocObj.CreateElement(sNodeName);
            //create the text node
            txtNode = xmlDocObj.CreateTextNode(sValue);
            //add the text node to the new element
            elementObj.AppendChild(txtNode);
            //append the new node to the end of the passed parent node
            return xmlNodeObj.AppendChild(elementObj);
        }
    }
}
