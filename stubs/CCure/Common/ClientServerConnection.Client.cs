// Stand-in for the C-CURE 9000 client connection's delete (the host is not available here).
using SoftwareHouse.CrossFire.Common.Core;

namespace SoftwareHouse.CrossFire.Common.ClientInterfaceLayer
{
    public partial class ClientServerConnection
    {
        // Deletes the object and the objects in its container.
        public ServerResult DeleteObject(ObjectKey key)
        {
            ObjectStore.Delete(key.ObjectID);
            return new ServerResult();
        }
    }
}
