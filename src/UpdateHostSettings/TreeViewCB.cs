/*
 * Wraps a proxy group object so that it shows as its group name, and adds a tree view that
 * rewrites one window message when it falls on a node's check box.
 */
using System.Windows.Forms;

namespace UpdateHostSettings
{
    public class GroupWrapper
    {
        public ProxySDKv10.IProxyGWGroup group_;

        public GroupWrapper(ProxySDKv10.IProxyGWGroup group)
        {
            group_ = group;
        }

        public override string ToString()
        {
            return group_.groupName;
        }
    }

    public class UHSTreeView : TreeView
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x203 && CheckBoxes)
            {
                // Cursor.Position is in screen coordinates, so it is converted to client
                // coordinates before the hit test.
                System.Drawing.Point position = PointToClient(Cursor.Position);

                if (HitTest(position).Location == TreeViewHitTestLocations.StateImage)
                {
                    // Only the message id changes, and the changed message then goes through the
                    // normal base handling below.
                    m.Msg = 0x0201;
                }
            }
            base.WndProc(ref m);
        }
    }
}
