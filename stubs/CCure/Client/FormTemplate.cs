// Stand-in for the C-CURE 9000 client's editor window and edit-control base (the host is not available here).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;

namespace SoftwareHouse.CrossFire.Client.Core
{
    public class SaveObjectEventArgs : EventArgs
    {
        public CancelEventArgs CancelArgs { get; } = new CancelEventArgs();
    }

    // An edit control shows its DataObject and writes it back when the object is saved.
    public class ObjectEditControl : UserControl
    {
        DataServiceObject _dataObject;

        public DataServiceObject DataObject
        {
            get { return _dataObject; }
            set
            {
                _dataObject = value;
                if (value != null)
                    ShowObject();
            }
        }

        protected virtual void ShowObject()
        {
        }

        // Runs before the object is persisted; setting CancelArgs.Cancel keeps it from being saved.
        public virtual void Saving(object sender, SaveObjectEventArgs args)
        {
        }

        public virtual void Canceled(object sender, EventArgs args)
        {
        }
    }

    // The editor window: a tool strip of save and cancel buttons, the object's name, and the component's edit control.
    public class FormTemplate : Form
    {
        readonly ObjectEditControl _edit;
        bool _done;
        bool _changed;

        public FormTemplate(ClientComponentBase component, DataServiceObject dataObject)
        {
            Component = component;
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            strip.Items.Add(new FrameworkButton("&Save and Close", () => { if (Save()) Finish(); }));
            strip.Items.Add(new FrameworkButton("Save and Ne&w", () => { if (Save()) StartNew(); }));
            strip.Items.Add(new FrameworkButton("&Cancel", () => { _edit.Canceled(this, EventArgs.Empty); Finish(); }));
            var namePanel = new Panel { Dock = DockStyle.Top, Height = 34 };
            namePanel.Controls.Add(new Label { Text = "&Name:", Location = new Point(10, 9), AutoSize = true });
            NameTextBox = new TextBox { Location = new Point(60, 6), Width = 380, Text = dataObject.Name };
            NameTextBox.TextChanged += (s, e) => FormControlsChanged = true;
            namePanel.Controls.Add(NameTextBox);
            _edit = (ObjectEditControl)component.CreateEditUI();
            _edit.Dock = DockStyle.Fill;
            _edit.DataObject = dataObject;
            ClientSize = new Size(_edit.Width, _edit.Height + namePanel.Height + strip.PreferredSize.Height);
            Controls.Add(_edit);
            Controls.Add(namePanel);
            Controls.Add(strip);
            FormControlsChanged = false;
        }

        public ClientComponentBase Component { get; }

        public TextBox NameTextBox { get; }

        // The object has unsaved changes: the title shows a star.
        public bool FormControlsChanged
        {
            get { return _changed; }
            set
            {
                _changed = value;
                Text = string.Format("{0} - {1}{2}", _edit?.DataObject?.GetType().Name, NameTextBox.Text, value ? " *" : "");
            }
        }

        // Closing the window saves the object instead of dropping it.
        public bool SaveObjectOnClose { get; set; }

        // Saving hands the object to the edit control, then persists it with its container.
        bool Save()
        {
            var dataObject = _edit.DataObject;
            dataObject.Name = NameTextBox.Text;
            var args = new SaveObjectEventArgs();
            _edit.Saving(this, args);
            if (args.CancelArgs.Cancel)
                return false;
            var result = ClientServerConnection.Instance.PersistObject(dataObject);
            if (result.Exception != null)
            {
                MessageBox.Show(this, result.Exception.Message, "Save failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            SaveObjectOnClose = false;
            FormControlsChanged = false;
            return true;
        }

        // A new object of the same type under the same parent takes the saved one's place.
        void StartNew()
        {
            var old = _edit.DataObject;
            var next = (DataServiceObject)Activator.CreateInstance(old.GetType());
            next.Aggregate = old.Aggregate;
            _edit.DataObject = next;
            NameTextBox.Text = "";
            FormControlsChanged = false;
        }

        void Finish()
        {
            _done = true;
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_done)
            {
                if (!SaveObjectOnClose)
                    _edit.Canceled(this, EventArgs.Empty);
                else if (!Save())
                    e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        // The framework acts after the Click handlers that editors attach to its buttons.
        class FrameworkButton : ToolStripButton
        {
            readonly Action _action;

            public FrameworkButton(string text, Action action) : base(text) { _action = action; }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                _action();
            }
        }
    }
}
