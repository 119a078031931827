/*
 * Flattens a JSON reply into a DataTable in a single pass of a hand-written character reader.
 * JsonParse keeps flags saying whether it is inside an object, inside a value, and reading a
 * string, number or literal. Each finished key and value pair goes into a dictionary, and a
 * closing brace turns that dictionary into one table row. An opening bracket ends the current
 * object without emitting a row, and the objects inside the array become the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using ZC_Word_Plugin.Module;

namespace ZC_Word_Plugin.Classes
{
    class JsonParsor
    {
        /// <summary>
        /// Turns a sequence of flat JSON objects into a table. Each key becomes a string column the
        /// first time it is seen, and values are stored as text. An object lacking a key, or
        /// holding null for it, leaves that cell DBNull. For {"a":"1","b":2} the table has columns a and b and one row "1",
        /// "2".
        /// </summary>
        public static DataTable JsonParse(string rawJson)
        {
            // Columns are added as keys are met, so the column set grows with the input. An early
            // row holds DBNull in columns first seen later.
            DataTable dt = new DataTable();
            // Pairs of the object being read. They are cleared only when a row is emitted, so
            // pairs read before an array bracket carry over into the next row.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            // Key and value text under construction; each is reset by setting Length to 0 after a
            // pair is stored.
            StringBuilder tempLabel = new StringBuilder();
            StringBuilder tempValue = new StringBuilder();

            StringReader sr = new StringReader(rawJson);

            // Read returns -1 at end of input, which ends the loop; a top-level closing brace can
            // end it earlier.
            int _currentChar = 0;

            // inObject means between an object's braces; inValue means the key's colon has been
            // seen; the fetch flags say which kind of token is being collected.
            bool inObject = false;
            bool inValue = false;
            bool fetchString = false;
            bool fetchNumber = false;
            bool fetchLiteral = false;

            while ((_currentChar = sr.Read()) >= 0)
            {
                // Outside an object only an opening brace does anything useful. A closing brace
                // stops the whole parse, and brackets, commas, whitespace and other characters are
                // skipped.
                if (!inObject & _currentChar == '{' & !fetchString)
                {
                    inObject = true;
                }
                else if (!inObject & _currentChar == '}' & !fetchString)
                {
                    // inObject is cleared when each row is emitted, so an outer wrapper's closing
                    // brace lands here. For {"x":[{"a":1}]} parsing stops at the last brace with
                    // one row, a = 1.
                    break;
                }
                else if (!inObject & _currentChar == ']' & !fetchString)
                {
                    continue;
                }
                else if (!inObject & _currentChar == ',')
                {
                    continue;
                }
                else if (inObject)
                {
                    // Inside a value, unquoted tokens are gathered first; quotes and structural
                    // characters fall through to the checks below.
                    if (inValue)
                    {
                        // A digit 0–9 (codes 48–57) or a minus sign starts a number, which runs up
                        // to the next comma or closing brace, with its sign, point and exponent.
                        if ((_currentChar >= 48 & _currentChar <= 57 | _currentChar == '-' | fetchNumber & _currentChar != ',' & _currentChar != '}') & !fetchString)
                        {
                            fetchNumber = true;
                            tempValue.Append((char)_currentChar);
                            continue;
                        }
                        // Values starting with t, f or n are read as true, false or null up to the
                        // next comma or closing brace. A null leaves its cell DBNull.
                        if (!fetchString & ( _currentChar == 'f' || _currentChar == 't' || _currentChar == 'n'))
                        {
                            fetchLiteral = true;
                            tempValue.Append((char)_currentChar);
                            continue;
                        }
                        // Once a literal has started, every further character up to a comma or
                        // closing brace belongs to it, so true is collected as t, r, u, e.
                        if (fetchLiteral &  _currentChar != ',' & _currentChar != '}')
                        {
                            tempValue.Append((char)_currentChar);
                            continue;
                        }
                    }

                    // Outside a string, a quote starts a key or a string value, and a comma or
                    // closing brace finishes a pending number or literal.
                    if (!fetchString)
                    {
                        if (_currentChar == '"') fetchString = true;
                         if (_currentChar == '[')
                         {
                             // A bracket outside a string drops the partial key and value and
                             // leaves the object, so the objects inside an array are read as
                             // separate rows. Pairs already in dic stay and merge into the next
                             // row, so {"x":1,"list":[{"a":"1"}]} gives one row with x = 1 and a =
                             // 1.
                             tempLabel.Length = 0;
                             tempValue.Length = 0;
                             inObject = false;
                             fetchString = false;
                             inValue = false;
                         }
                         if (_currentChar == ',' && (fetchNumber || fetchLiteral))
                         {
                             // The first value seen for a key wins and a repeated key is ignored.
                             // The bare literal null is never stored, so its cell stays DBNull,
                             // though its column is still created.
                             if (!dt.Columns.Contains(tempLabel.ToString()))
                                 dt.Columns.Add(tempLabel.ToString());
                             if (!dic.ContainsKey(tempLabel.ToString()) && tempValue.ToString() != "null")
                                 dic.Add(tempLabel.ToString(), tempValue.ToString());
                             tempLabel.Length = 0;
                             tempValue.Length = 0;
                             inValue = false;
                             fetchNumber = false;
                             fetchLiteral = false;
                         }
                         // A closing brace after a number or literal commits the last pair and
                         // emits the row. For {"n":-2.5e3} the table gets column n and a row
                         // holding the text -2.5e3.
                         if (_currentChar == '}' && (fetchNumber || fetchLiteral))
                         {
                             if (!dt.Columns.Contains(tempLabel.ToString()))
                                 dt.Columns.Add(tempLabel.ToString());
                             if (!dic.ContainsKey(tempLabel.ToString()) && tempValue.ToString() != "null")
                                 dic.Add(tempLabel.ToString(), tempValue.ToString());
                             Dictionary<string, string>.KeyCollection keys = dic.Keys;
                             // NewRow starts every column as DBNull; only the keys present in this
                             // object are filled in.
                             DataRow dr = dt.NewRow();
                             foreach (string key in keys)
                             {
                                 dr[key] = dic[key];
                             }
                             dt.Rows.Add(dr);
                             // Clearing the pairs and leaving the object lets the next opening
                             // brace start a fresh row.
                             dic.Clear();
                             tempLabel.Length = 0;
                             tempValue.Length = 0;
                             inValue = false;
                             inObject = false;
                             fetchNumber = false;
                             fetchLiteral = false;
                         }
                     }
                    else
                    {
                        if (fetchString)
                        {
                            if (_currentChar == '"')
                            {
                                // A closing quote ends either a key or a string value, and the
                                // character after it is consumed here to tell which.
                                fetchString = false;

                                _currentChar = sr.Read(); //eating
                               
                                // The colon must follow a key's closing quote directly. It
                                // switches to value mode, so later quoted text goes to tempValue.
                                if (_currentChar == ':')
                                {
                                    inValue = true;
                                }
                                 
                                else if (inValue && _currentChar == ',')
                                {
                                    if (!dt.Columns.Contains(tempLabel.ToString()))
                                        dt.Columns.Add(tempLabel.ToString());
                                    if (!dic.ContainsKey(tempLabel.ToString()))
                                        dic.Add(tempLabel.ToString(), tempValue.ToString());
                                    tempLabel.Length = 0;
                                    tempValue.Length = 0;
                                    inValue = false;
                                }
                                // A string value followed by a closing brace completes the pair
                                // and emits the row. An exception while doing so is logged and
                                // reading goes on with the next character.
                                if (inValue && _currentChar == '}')
                                {
                                    try
                                    {
                                        if (!dt.Columns.Contains(tempLabel.ToString()))
                                            dt.Columns.Add(tempLabel.ToString());
                                        if (!dic.ContainsKey(tempLabel.ToString()))
                                            dic.Add(tempLabel.ToString(), tempValue.ToString());
                                        Dictionary<string, string>.KeyCollection keys = dic.Keys;
                                        DataRow dr = dt.NewRow();
                                        foreach (string key in keys)
                                        {
                                            dr[key] = dic[key];
                                        }
                                        dt.Rows.Add(dr);
                                        dic.Clear();
                                        tempLabel.Length = 0;
                                        tempValue.Length = 0;
                                        inValue = false;
                                        inObject = false;

                                    }
                                    catch (Exception e)
                                    {
                                        CommonModule.LogTheMessage(e.ToString(), "JsonParse", "", "");
                                    }
                                    continue;
                                }
                            }
                            else
                            {
                                // A backslash escapes the next character: \" and \\ stand for
                                // themselves, \n and the like for a control character, and \uXXXX
                                // for the character with that code.
                                if (_currentChar == '\\')
                                {
                                    _currentChar = sr.Read();
                                    if (_currentChar == 'u')
                                    {
                                        char[] code = new char[4];
                                        sr.Read(code, 0, 4);
                                        _currentChar = Convert.ToInt32(new string(code), 16);
                                    }
                                    else if ("bfnrt".IndexOf((char)_currentChar) >= 0)
                                        _currentChar = "\b\f\n\r\t"["bfnrt".IndexOf((char)_currentChar)];
                                }
                                // Text is routed by mode: before the colon it builds the key, and
                                // after it the value.
                                if (inValue)
                                {
                                    tempValue.Append((char)_currentChar);
                                }
                                else
                                {
                                    tempLabel.Append((char)_currentChar);
                                }

                            }
                        }
                    }
                }
            }
            // Input with no object closed by a brace yields a table with no rows.
            return dt;
        }
    }
}
