// Stand-in for the C-CURE 9000 client's main window: the video servers and cameras of the store and the components' verbs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SoftwareHouse.CrossFire.Client.ClientComponentsFramework;
using SoftwareHouse.CrossFire.Client.Core;
using SoftwareHouse.CrossFire.Client.VideoClientComponents;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjects;

namespace SoftwareHouse.CrossFire.Client.Host
{
    class MainForm : Form
    {
        readonly List<ClientComponentBase> _components;
        readonly TreeView _tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        readonly ToolStrip _strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
        readonly Dictionary<string, ToolStripButton> _verbs = new Dictionary<string, ToolStripButton>();
        readonly ToolStripButton _delete;

        public MainForm(List<ClientComponentBase> components)
        {
            _components = components;
            Text = "C-CURE 9000 Client (stand-in)";
            ClientSize = new Size(760, 460);

            foreach (var server in components.OfType<VideoServerClientComponentBase>())
                _strip.Items.Add(new ToolStripButton("New " + server.ObjectType.Name, null, (s, e) => NewObject(server)));
            _strip.Items.Add(new ToolStripSeparator());
            // Every verb that some component registers gets a button; it is enabled for objects whose component still has it.
            foreach (var executor in components.SelectMany(c => c.Executors).GroupBy(e => e.Key).Select(g => g.First()))
            {
                var key = executor.Key;
                var button = new ToolStripButton(executor.Value.Text, null, (s, e) => Run(key, Selected));
                _verbs[key] = button;
                _strip.Items.Add(button);
            }
            _delete = new ToolStripButton("Delete", null, (s, e) => Delete(Selected));
            _strip.Items.Add(_delete);
            _strip.Items.Add(new ToolStripButton("Refresh", null, (s, e) => Reload()));

            _tree.AfterSelect += (s, e) => UpdateVerbs();
            _tree.NodeMouseDoubleClick += (s, e) => { var c = ComponentOf(Selected); if (c != null) Run(c.DefaultVerb, Selected); };
            Controls.Add(_tree);
            Controls.Add(_strip);
            Reload();
        }

        DataServiceObject Selected { get { return _tree.SelectedNode?.Tag as DataServiceObject; } }

        ClientComponentBase ComponentOf(DataServiceObject o)
        {
            return o == null ? null : _components.FirstOrDefault(c => c.ObjectType == o.GetType()) ?? _components.FirstOrDefault(c => c.ObjectType.IsInstanceOfType(o));
        }

        void UpdateVerbs()
        {
            var component = ComponentOf(Selected);
            foreach (var verb in _verbs)
                verb.Value.Enabled = component != null && component.Executors.ContainsKey(verb.Key);
            _delete.Enabled = Selected != null;
        }

        // Video servers with their cameras, as the store holds them now.
        void Reload()
        {
            var selected = Selected?.ObjectID;
            _tree.BeginUpdate();
            _tree.Nodes.Clear();
            foreach (VideoServer server in (DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(VideoServer), null, null))
            {
                var node = _tree.Nodes.Add(string.Format("{0}  ({1}:{2}){3}", server.Name, server.IPAddress, server.RemotePort, server.Template ? "  [template]" : ""));
                node.Tag = server;
                foreach (var camera in server.Container.OfType<VideoCamera>().OrderBy(c => c.Number))
                    node.Nodes.Add(new TreeNode(string.Format("#{0}  {1}", camera.Number, camera.Name)) { Tag = camera });
                node.Expand();
            }
            _tree.EndUpdate();
            _tree.SelectedNode = _tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>().Prepend(n)).FirstOrDefault(n => ((DataServiceObject)n.Tag).ObjectID == selected);
            UpdateVerbs();
        }

        void NewObject(ClientComponentBase component)
        {
            Run(typeof(EditExecutor).FullName, (DataServiceObject)Activator.CreateInstance(component.ObjectType), component);
        }

        void Run(string verb, DataServiceObject target, ClientComponentBase component = null)
        {
            component = component ?? ComponentOf(target);
            Executor executor;
            if (component == null || verb == null || !component.Executors.TryGetValue(verb, out executor))
                return;
            var window = executor.Execute(component, target);
            if (window != null)
                window.FormClosed += (s, e) => Reload();
        }

        void Delete(DataServiceObject target)
        {
            if (target == null || MessageBox.Show(this, "Delete " + target.Name + "?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            ClientServerConnection.Instance.DeleteObject(target.ObjectKey);
            Reload();
        }
    }
}
