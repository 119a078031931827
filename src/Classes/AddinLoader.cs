/*
 * Builds a popup menu on a host command bar, fills it with sign-in, sign-out, task-pane toggle,
 * proxy and about buttons, and keeps their enabled states in step with the shared login flag. load
 * drives the setup: addToolBar finds or creates the bar and popup, AddButton adds each button,
 * then handlers are attached and refreshToolBar applies the state. The host application and task
 * pane come from Connect, and login state comes from CommonModule._IsLogin and
 * _EvdezaAccessTicket, which the sign-out handler clears. refreshToolBar finds the popup again by
 * its tag, so it is static and can run without an instance after any login change.
 */
using System;
using ZC_Word_Plugin.Module;
using System.Windows.Forms;
using System.Reflection;
using ZC_Word_Plugin.Forms;
namespace ZC_Word_Plugin.Classes
{
    class AddinLoader
    {
        /// <summary>
        /// The popup and buttons are kept in fields so the objects carrying the Click handlers
        /// attached in load stay referenced while this loader lives.
        /// </summary>
        Microsoft.Office.Core.CommandBarPopup EvdezaCreatorToolBar;
        Microsoft.Office.Core.CommandBarButton signinCommandButton;
        Microsoft.Office.Core.CommandBarButton signoutCommandButton;
        Microsoft.Office.Core.CommandBarButton AboutButton;
        Microsoft.Office.Core.CommandBarButton ShowHideButton;
        Microsoft.Office.Core.CommandBarButton ProxyButton;
        private Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler _MyButton_Click;


          public Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler MyButton_Click
        {
            get
            {
                return this._MyButton_Click;
            }
            set
            {
                this._MyButton_Click = value;
            }
        }

        /// <summary>
        /// Builds the popup with its five buttons, hooks each button to its handler and sets the
        /// enabled states for the current login.
        /// </summary>
        public void load()
        {
            try
            {
                EvdezaCreatorToolBar = addToolBar();
                signinCommandButton = AddButton(Properties.Resources.SignIn, "SignIn", EvdezaCreatorToolBar);
                signoutCommandButton = AddButton(Properties.Resources.SignOut, "SignOut", EvdezaCreatorToolBar);
                ShowHideButton = AddButton(Properties.Resources.ShowHide, "ShowHide", EvdezaCreatorToolBar);
                ProxyButton = AddButton(Properties.Resources.ProxySettings, "ProxySettings", EvdezaCreatorToolBar);
                AboutButton = AddButton(Properties.Resources.About, "About", EvdezaCreatorToolBar);
                // AddButton gives null for a button it could not add, so each is checked first.
                if (signinCommandButton != null)
                    signinCommandButton.Click += new Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler(signin_Click);
                if (signoutCommandButton != null)
                    signoutCommandButton.Click += new Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler(signout_Click);
                if (ShowHideButton != null)
                    ShowHideButton.Click += new Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler(Show_Hide_Click);
                if (ProxyButton != null)
                    ProxyButton.Click += new Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler(Proxy_Click);
                if (AboutButton != null)
                    AboutButton.Click += new Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler(AboutButton_Click);
                // Runs last so the new buttons start with enabled states matching the login flag;
                // refreshToolBar catches and logs its own failures.
                refreshToolBar();
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "load", "error", "");
            }
        }

        /// <summary>
        /// Opens the proxy form without blocking, creating a new form on each click, so more than
        /// one can be open at once.
        /// </summary>
        private void Proxy_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ProxySettings objProxy = new ProxySettings();
            objProxy.Show();

        }
        private void Show_Hide_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {


            // Flips the task pane's visibility; refreshToolBar also sets it from the login flag
            // after each login change.
            if (Connect.CTP.Visible)
                Connect.CTP.Visible = false;
            else
                Connect.CTP.Visible = true;

        }
        /// <summary>
        /// Like Proxy_Click, shows a new About form without blocking the host.
        /// </summary>
        private void AboutButton_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            About objabout = new About();
            objabout.Show();
        }


        // Adding new CommandBar.
        private Microsoft.Office.Core.CommandBarPopup addToolBar()
        {
            Microsoft.Office.Core.CommandBars objCmdBars;
            Microsoft.Office.Core.CommandBar ctmCmdBar = null;
            try
            {
                // CommandBars is read by late binding through reflection, so the call works
                // against whatever host object Connect supplies; if that call throws, the catch
                // reads the bar set from the object's ActiveExplorer instead.
                objCmdBars = (Microsoft.Office.Core.CommandBars)Connect.applicationObject.GetType().InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, Connect.applicationObject, null);
            }
            catch (Exception)
            {

                object objActiveExplorer = Connect.applicationObject.GetType().InvokeMember("ActiveExplorer", System.Reflection.BindingFlags.GetProperty, null, Connect.applicationObject, null);

                objCmdBars = (Microsoft.Office.Core.CommandBars)objActiveExplorer.GetType().InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, objActiveExplorer, null);

            }
            try
            {
                // A name that matches no bar makes the indexer throw, so the catch is what creates
                // the bar, added at the top and temporary (last argument true).
                ctmCmdBar = objCmdBars["EvdezaCreatorToolBar"];
            }
            catch (Exception)
            {
               ctmCmdBar = objCmdBars.Add("EvdezaCreatorToolBar", Microsoft.Office.Core.MsoBarPosition.msoBarTop, System.Type.Missing, true);
            }
           
            ctmCmdBar.Name = "EvdezaCreator";
            ctmCmdBar.Visible = true;

            //Add ComandBarPopUp "Custom Tool Bar"
            try
            {
                // Same pattern for the popup: the lookup by name throws if it is absent and the
                // catch adds a temporary popup control.
                EvdezaCreatorToolBar = (Microsoft.Office.Core.CommandBarPopup)ctmCmdBar.Controls["EvdezaCreatorToolBar"];
            }
            catch (Exception )
            {
                object objMissing = System.Reflection.Missing.Value;
                EvdezaCreatorToolBar = (Microsoft.Office.Core.CommandBarPopup)ctmCmdBar.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlPopup,objMissing, objMissing, objMissing, true);
            }
            
            EvdezaCreatorToolBar.Caption = "Evdeza Creator";
            // refreshToolBar finds this popup through FindControl by this tag, so the tag and the
            // string there must stay equal.
            EvdezaCreatorToolBar.Tag = "EvdezaCreatorToolBar";
            EvdezaCreatorToolBar.Visible = true;


            // Clearing the locals only drops these references; the popup is still returned and
            // kept in the field.
            ctmCmdBar = null;
            objCmdBars = null;
            return EvdezaCreatorToolBar;
        }

        // Adding new Button.
        private Microsoft.Office.Core.CommandBarButton AddButton(string caption, string Tag, Microsoft.Office.Core.CommandBarPopup MenuBarOrDropDown)
        {
            object objMissing = System.Reflection.Missing.Value;
            try
            {
                // Each button is added to the popup as a temporary control, and its caption is the
                // resource text that refreshToolBar later uses to look the button up.
                Microsoft.Office.Core.CommandBarButton objButton = (Microsoft.Office.Core.CommandBarButton)MenuBarOrDropDown.Controls.Add(Microsoft.Office.Core.MsoControlType.msoControlButton, objMissing, objMissing, objMissing, true);
                objButton.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonIconAndCaption;
                objButton.Caption = caption;
                objButton.Tag = Tag;
                return objButton;
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(),"AddButton","error","");
                return null;
            }
        }

        // Generating Signin option.
        private void signin_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                SignInForm objSigninForm = new SignInForm();
                // ShowDialog blocks until the sign-in form closes, so the refresh below reads the
                // login flag as that form left it.
                objSigninForm.ShowDialog();
                refreshToolBar();
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "signin_Click", "error", "");
            }

        }

        // Generating Signout option
        private void signout_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                // Only a true result from Logout clears the ticket and flag; on false nothing
                // changes and no message appears. The flag is cleared before refreshToolBar, which
                // reads it, so sign-in becomes enabled and the task pane hides.
                if (AccessCreator.Logout())
                {
                   CommonModule._EvdezaAccessTicket = null;
                    CommonModule._IsLogin = false;
                    refreshToolBar();
                    MessageBox.Show(Properties.Resources.Logedout,Properties.Resources.EvdezaCreator);

                }

            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "signout_Click","","");

            }
        }
        // Refreshing tool bar changes.
        public static void refreshToolBar()
        {

            try
            {
                Microsoft.Office.Core.CommandBars CB = null;
                Microsoft.Office.Core.CommandBarPopup refreshCmdBar = null;
                // Reads CommandBars with no ActiveExplorer fallback, unlike addToolBar; a failure
                // here lands in the catch and is logged.
                CB = (Microsoft.Office.Core.CommandBars)Connect.applicationObject.GetType().InvokeMember("CommandBars", System.Reflection.BindingFlags.GetProperty, null, Connect.applicationObject, null);
                refreshCmdBar = (Microsoft.Office.Core.CommandBarPopup)CB.FindControl(Type.Missing, Type.Missing, "EvdezaCreatorToolBar", Type.Missing);
                // Controls are looked up by the same resource strings AddButton used as captions.
                // Example: with _IsLogin false, SignIn is enabled, SignOut and ShowHide are
                // disabled and the task pane is hidden; true gives the reverse. Proxy and About
                // keep their state. If a lookup throws, the lines after it are skipped, so the
                // pane's visibility may be left unchanged.
                refreshCmdBar.Controls[Properties.Resources.SignIn].Enabled = !CommonModule._IsLogin;
                refreshCmdBar.Controls[Properties.Resources.SignOut].Enabled =  CommonModule._IsLogin;
                refreshCmdBar.Controls[Properties.Resources.ShowHide].Enabled = CommonModule._IsLogin;
                Connect.CTP.Visible = CommonModule._IsLogin;
                CB = null;
                refreshCmdBar = null;
            }
            catch (Exception ex)
            {
                CommonModule.LogTheMessage(ex.ToString(), "refreshToolBar","","");
            }
        }

    }
}
