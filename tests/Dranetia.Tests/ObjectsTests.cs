/*
 * Checks the validation and persistence rules of the driver's video server and camera objects
 * against the object store that TestStore.Fresh resets before each test. Persist returns null on
 * success or an error text, and a rejected object gets no ObjectKey; Update returns whether the
 * change was kept. The tests reload objects with FindObject to see what the store actually holds,
 * and set properties by name through the string indexer so one theory covers many rules.
 */
using System;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using Xunit;

namespace Dranetia.Tests
{
    public class ObjectsTests
    {
        public ObjectsTests() { TestStore.Fresh(); }

        static DranetiaVideoServer Server()
        {
            // A server that passes every create rule; each theory case changes one property from
            // here, e.g. PollPeriod 60 and CommFailDelay 10 pass while PollPeriod 20 and
            // CommFailDelay 61 fail.
            return new DranetiaVideoServer { Name = "VX", IPAddress = "127.0.0.1", UserID = "admin", Password = "admin", PollPeriod = 60, CommFailDelay = 10 };
        }

        /// <summary>
        /// Each case breaks a single rule: CommFailDelay fails at both 4 and 61, so it is bounded
        /// on both sides, and an empty address fails like a malformed one.
        /// </summary>
        [Theory]
        [InlineData("IPAddress", "not an address", "Invalid IP address")]
        [InlineData("IPAddress", "", "Invalid IP address")]
        [InlineData("RemotePort", 79, "NumberNotValid")]
        [InlineData("LivePort", 65535, "NumberNotValid")]
        [InlineData("AlarmPort", 70, "NumberNotValid")]
        [InlineData("PollPeriod", 20, "NumberNotValid")]
        [InlineData("CommFailDelay", 61, "NumberNotValid")]
        [InlineData("CommFailDelay", 4, "NumberNotValid")]
        [InlineData("TimeSyncAt", 86400, "NumberNotValid")]
        [InlineData("AdjustFrameRate", 7, "NumberNotValid")]
        public void ServerCreateRulesRejectBadValues(string property, object value, string error)
        {
            var server = Server();
            server[property] = value;
            Assert.Contains(error, server.Persist());
            // A failed Persist leaves the object unsaved, with no key.
            Assert.Null(server.ObjectKey);
        }

        [Fact]
        public void ServerPersistsWithDefaultsAndUpdatesOnlyCheckChangedProperties()
        {
            var server = Server();
            Assert.Null(server.Persist());
            // RemotePort, never set by Server(), reads 443 once the server is saved.
            Assert.Equal(443, server.RemotePort);
            var stored = (DranetiaVideoServer)ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), server.ObjectID);
            Assert.Equal("127.0.0.1", stored.IPAddress);
            Assert.Equal(VideoProtocolType.DranetiaVideoServer, stored.VideoProtocolEnum);

            // Only the rename is kept; the reload still shows PollPeriod 60 after the rejected
            // attempt to set 5.
            Assert.True(stored.Update("Name", "Renamed"));
            Assert.False(stored.Update("PollPeriod", 5));
            Assert.False(stored.Update("CommFailDelay", 90));
            Assert.False(stored.Update("IPAddress", "300.1.1.1"));
            stored = (DranetiaVideoServer)ClientServerConnection.Instance.FindObject(typeof(DranetiaVideoServer), server.ObjectID);
            Assert.Equal("Renamed", stored.Name);
            Assert.Equal(60, stored.PollPeriod);
        }

        [Fact]
        public void TemplateSkipsRulesAndItsUntouchedValuesAreNotRecheckedOnUpdate()
        {
            // A template saves with PollPeriod 1, a value the create rules would reject.
            var template = new DranetiaVideoServer { Name = "T", Template = true, PollPeriod = 1 };
            Assert.Null(template.Persist());
            // Turning Template off goes through because the untouched PollPeriod 1 isn't checked
            // again, while changing PollPeriod itself to 2 is checked and refused.
            Assert.True(template.Update("Template", false));
            Assert.False(template.Update("PollPeriod", 2));
            // A new server that was never saved can't be updated.
            Assert.False(new DranetiaVideoServer().Update("Name", "x"));
        }

        [Fact]
        public void CameraInServerContainerTakesServerAddressAndId()
        {
            var server = Server();
            // An empty address alone would fail the camera rules; inside the server's container
            // the camera is saved with the server and takes its address and ID.
            var camera = new DranetiaCamera { Name = "Cam", Number = 1, IPAddress = "" };
            server.Container.Add(camera);
            Assert.Null(server.Persist());
            var stored = (DranetiaCamera)ClientServerConnection.Instance.FindObject(typeof(DranetiaCamera), camera.ObjectID);
            Assert.Equal(server.ObjectID, stored.ServerID);
            Assert.Equal("127.0.0.1", stored.IPAddress);
        }

        [Theory]
        [InlineData("Number", -1, "NumberNotValid")]
        [InlineData("ServerID", -1, "NumberNotValid")]
        [InlineData("CameraType", 2, "NumberNotValid")]
        [InlineData("IPAddress", "", "IPAddressCannotBeEmpty")]
        public void CameraCreateRules(string property, object value, string error)
        {
            var camera = new DranetiaCamera { Name = "Cam", IPAddress = "127.0.0.1" };
            camera[property] = value;
            Assert.Contains(error, camera.Persist());
        }

        [Fact]
        public void CameraUpdateRejectsBadChangedValue()
        {
            var camera = new DranetiaCamera { Name = "Cam", Number = 3, IPAddress = "127.0.0.1" };
            Assert.Null(camera.Persist());
            // The refused Number -2 leaves 3 in the store, while the two-property update is kept
            // and the reloaded camera of type 3 reports CanDoPtz.
            camera.Update("Number", -2);
            camera.Update(new[] { "Name", "VideoCamera_Type" }, new object[] { "Renamed", 3 });
            var stored = (DranetiaCamera)ClientServerConnection.Instance.FindObject(typeof(DranetiaCamera), camera.ObjectID);
            Assert.Equal(3, stored.Number);
            Assert.Equal("Renamed", stored.Name);
            Assert.True(stored.CanDoPtz);
        }

        [Fact]
        public void CameraDefaultsAndDerivedValues()
        {
            var camera = new DranetiaCamera();
            Assert.Equal("?", camera.VideoCamera_VxGuid);
            Assert.False(camera.VideoCamera_Multicast);
            Assert.True(camera.VideoCamera_HighBandwidth);
            Assert.False(camera.VideoCamera_Audio);
            Assert.False(camera.IsInitialized);
            Assert.False(camera.CanDoPtz);
            camera.VideoCamera_Socket = "127.0.0.1:8080";
            Assert.Equal("127.0.0.1", camera.CameraIp);
            Assert.True(camera.IsInitialized);
        }
    }
}
