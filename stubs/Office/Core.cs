// Stand-in for Microsoft.Office.Core (Office's shared type library): command bars and custom task
// panes, with only the members the add-in calls. Word is a host program and is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public enum MsoBarPosition { msoBarTop = 1 }

    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }

    public enum MsoButtonStyle { msoButtonIconAndCaption = 3 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }

    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow);
    }

    /// <summary>A pane beside the document holding the add-in's control, shown while Visible.</summary>
    public class CustomTaskPane
    {
        private bool visible;

        public CustomTaskPane(string title, object contentControl)
        {
            Title = title;
            ContentControl = contentControl;
        }

        public string Title { get; }
        public object ContentControl { get; }
        public int Width { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; VisibleStateChange?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler VisibleStateChange;
    }

    public class CommandBarControl
    {
        public string Caption { get; set; }
        public string Tag { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonStyle Style { get; set; }
        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>What a click on the menu item does: nothing while the button is disabled.</summary>
        public void Execute()
        {
            bool cancelDefault = false;
            if (Enabled && Click != null)
                Click(this, ref cancelDefault);
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBarControls : IEnumerable<CommandBarControl>
    {
        private readonly List<CommandBarControl> controls = new List<CommandBarControl>();

        /// <summary>Finds a control by its caption, and throws when there is none, as Office does.</summary>
        public CommandBarControl this[object Index]
        {
            get { return controls.Find(c => c.Caption == (string)Index) ?? throw new ArgumentException("No control named " + Index); }
        }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarControl control = (MsoControlType)Type == MsoControlType.msoControlPopup ? new CommandBarPopup() : (CommandBarControl)new CommandBarButton();
            controls.Add(control);
            return control;
        }

        public IEnumerator<CommandBarControl> GetEnumerator() { return controls.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class CommandBar
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
        public CommandBarControls Controls { get; } = new CommandBarControls();
    }

    public class CommandBars : IEnumerable<CommandBar>
    {
        private readonly List<CommandBar> bars = new List<CommandBar>();

        /// <summary>Finds a bar by its name, and throws when there is none, as Office does.</summary>
        public CommandBar this[object Index]
        {
            get { return bars.Find(b => b.Name == (string)Index) ?? throw new ArgumentException("No command bar named " + Index); }
        }

        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            CommandBar bar = new CommandBar { Name = (string)Name };
            bars.Add(bar);
            return bar;
        }

        /// <summary>The first control on any bar whose Tag matches, or null.</summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            return bars.SelectMany(b => b.Controls).FirstOrDefault(c => c.Tag == (string)Tag);
        }

        public IEnumerator<CommandBar> GetEnumerator() { return bars.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
