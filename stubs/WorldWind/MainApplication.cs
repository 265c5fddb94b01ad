// Stand-in for the host's main window. It stands in for the host's layer manager and no more: a
// tree of the world's layers with a checkbox each, their context menus, and the globe view that
// takes key presses.
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using WorldWind.Renderable;

namespace WorldWind
{
    public class MainApplication : Form
    {
        private WorldWindow worldWindow = new WorldWindow();
        private TreeView layerTree = new TreeView();
        private Timer syncTimer = new Timer();

        public MainApplication()
        {
            Text = "WorldWind";
            Width = 800;
            Height = 600;

            worldWindow.Dock = DockStyle.Fill;
            layerTree.Dock = DockStyle.Left;
            layerTree.Width = 320;
            layerTree.CheckBoxes = true;
            layerTree.AfterCheck += new TreeViewEventHandler(layerTree_AfterCheck);
            layerTree.NodeMouseClick += new TreeNodeMouseClickEventHandler(layerTree_NodeMouseClick);
            Controls.Add(worldWindow);
            Controls.Add(layerTree);

            // The host redraws its layer manager all the time; the stand-in follows the layers
            // on a timer.
            syncTimer.Interval = 250;
            syncTimer.Tick += new EventHandler(syncTimer_Tick);
            syncTimer.Start();
        }

        public WorldWindow WorldWindow
        {
            get { return worldWindow; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            syncTimer.Stop();
            base.OnFormClosing(e);
        }

        private void syncTimer_Tick(object sender, EventArgs e)
        {
            SyncNodes(layerTree.Nodes, worldWindow.CurrentWorld.RenderableObjects.ChildObjects);
        }

        /// <summary>
        /// Makes the nodes show the objects: one node an object, in the same order.
        /// </summary>
        private static void SyncNodes(TreeNodeCollection nodes, IList objects)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                RenderableObject ro = (RenderableObject)objects[i];
                while (i < nodes.Count && nodes[i].Tag != ro && !objects.Contains(nodes[i].Tag))
                {
                    nodes.RemoveAt(i);
                }
                if (i == nodes.Count || nodes[i].Tag != ro)
                {
                    nodes.Insert(i, new TreeNode());
                    nodes[i].Tag = ro;
                }

                TreeNode node = nodes[i];
                string text = ro.Name;
                Icon icon = ro as Icon;
                if (icon != null)
                {
                    text += string.Format(CultureInfo.InvariantCulture, " ({0:0.###}, {1:0.###})", icon.Latitude, icon.Longitude);
                }
                if (node.Text != text) node.Text = text;
                if (node.Checked != ro.IsOn) node.Checked = ro.IsOn;

                RenderableObjectList list = ro as RenderableObjectList;
                SyncNodes(node.Nodes, list != null ? list.ChildObjects : new ArrayList());
            }
            while (nodes.Count > objects.Count)
            {
                nodes.RemoveAt(nodes.Count - 1);
            }
        }

        private void layerTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only a click or key on the checkbox changes the layer; the timer's updates do not.
            if (e.Action != TreeViewAction.Unknown)
            {
                ((RenderableObject)e.Node.Tag).IsOn = e.Node.Checked;
            }
        }

        private void layerTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenu menu = new ContextMenu();
                ((RenderableObject)e.Node.Tag).BuildContextMenu(menu);
                if (menu.MenuItems.Count > 0) menu.Show(layerTree, e.Location);
            }
        }
    }
}
