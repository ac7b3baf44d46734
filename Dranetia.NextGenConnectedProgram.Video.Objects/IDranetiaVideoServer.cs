/*
 * Declares a video server contract that joins three platform interfaces and adds one read-write
 * string property.
 */
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using SoftwareHouse.CrossFire.Common.ObjectDefinitions;
using SoftwareHouse.CrossFire.Common.DataServiceLayer;

namespace Dranetia.NextGenConnectedProgram.Video.Objects
{
    public interface IDranetiaVideoServer : IVideoServer, IObject, IDataServiceObject
    {
        /// <summary>
        /// The interface sets no format, length or null rule for this value.
        /// </summary>
        string VideoServer_SystemId { get; set; }
    }
}
