/*
 * Turns a video data source record into camera fields and writes them onto a DranetiaCamera. The
 * constructor captures the source's state once. UpdateDranetiaCamera assigns only the fields that
 * differ and sends just those in one UpdateObject call, while TransferToDranetiaCamera assigns
 * without sending. The static helpers build and split a key made of the source Id and name joined
 * by a tab.
 */
using System.Collections.Generic;
using Dranetia.NextGenConnectedProgram.Video.Objects;
using SoftwareHouse.CrossFire.Common.ClientInterfaceLayer;
using SoftwareHouse.CrossFire.Common.VideoObjectDefinitions;
using VxSdkNet;

namespace Dranetia
{
	/// <summary>
	/// Camera details read from a video data source and copied onto a DranetiaCamera object.
	/// </summary>
	public class CameraInfo
	{
		/// <summary>
		/// A name that itself contains a tab adds a third part to the key.
		/// </summary>
		private const char KeySeparator = '\t';

		#region Data members

		public bool Audio;
		public bool Analytics;
		public bool Motion;
		public bool Online;
		public int Number;
		public int Type;
		public string AudioOutputServiceId;
		public string ModelName;
		public string Name;
		public string Nvr;
		public string NvrVideoOutputServiceId;
		public string Socket;
		public string VideoOutputServiceId;
		public string VxGuid;

		#endregion

		public CameraInfo(DataSource dataSource)
		{
			VxGuid = dataSource.Id;
			Name = dataSource.Name;
			Socket = dataSource.Ip;
			// Any state other than VideoAvailable counts as offline, which later becomes Videoloss
			// = true.
			Online = dataSource.State == DataSource.States.VideoAvailable;
			Number = dataSource.Number;
			// Type is 1 for a PTZ source and 0 otherwise; CameraType maps it back to the enum.
			Type = dataSource.IsPTZ ? 1 : 0;
			// Analytics and Motion are always set true and Audio false here, whatever the source
			// reports.
			Analytics = Motion = true;
			Audio = false;
			var d = dataSource.HostDevice;
			if (d != null)
				ModelName = d.Model;
		}

		/// <summary>
		/// True only when the name splits into exactly two parts, as a GetKey result does; a plain
		/// name or one with two tabs gives false.
		/// </summary>
		public static bool NameIsKey(DranetiaCamera camera)
		{
			var a = camera.Name.Split(KeySeparator);
			return a.Length == 2;
		}

		public static string GetKey(DataSource dataSource)
		{
			return dataSource.Id + KeySeparator + dataSource.Name;
		}

		/// <summary>
		/// Returns the text before the first tab, so "abc\tLobby" gives "abc"; a key without a tab
		/// comes back whole.
		/// </summary>
		public static string GetUuid(string key)
		{
			return key.Split(KeySeparator)[0];
		}

		public VideoCameraType CameraType
		{
			get
			{
				return Type == 0 ? VideoCameraType.Fixed : VideoCameraType.PTZ;
			}
		}

		/// <summary>
		/// u and v are parallel lists, so each field name must be added together with its value at
		/// the same index.
		/// </summary>
		public void UpdateDranetiaCamera(DranetiaCamera camera)
		{
			List<string> u = new List<string>();
			List<object> v = new List<object>();
			if (camera.VideoCamera_VxGuid != VxGuid)
			{
				camera.VideoCamera_VxGuid = VxGuid;
				u.Add("VideoCamera_VxGuid");
				v.Add(VxGuid);
			}
			if (camera.Number != Number)
			{
				camera.Number = Number;
				u.Add("Number");
				v.Add(Number);
			}
			// A type change also sends the derived CameraType, so both values reach the server
			// together.
			if (camera.VideoCamera_Type != Type)
			{
				camera.VideoCamera_Type = Type;
				u.Add("VideoCamera_Type");
				v.Add(Type);
				u.Add("CameraType");
				v.Add(CameraType);
			}
			if (camera.Name != Name)
			{
				camera.Name = Name;
				u.Add("Name");
				v.Add(Name);
			}
			if (camera.VideoCamera_Socket != Socket)
			{
				camera.VideoCamera_Socket = Socket;
				u.Add("VideoCamera_Socket");
				v.Add(Socket);
			}
			// The camera stores loss rather than availability, so Online is inverted in both the
			// compare and the value sent.
			if (camera.Videoloss != !Online)
			{
				camera.Videoloss = !Online;
				u.Add("Videoloss");
				v.Add(!Online);
			}
			if (camera.VideoCamera_Audio != Audio)
			{
				camera.VideoCamera_Audio = Audio;
				u.Add("VideoCamera_Audio");
				v.Add(Audio);
			}
			// Nothing is sent when every field already matches.
			if (u.Count > 0)
				ClientServerConnection.Instance.UpdateObject(camera.ObjectKey, u.ToArray(), v.ToArray());
		}

		/// <summary>
		/// Sets the same fields without any server call; Number goes the other way, from the camera
		/// into this object.
		/// </summary>
		public void TransferToDranetiaCamera(DranetiaCamera camera)
		{
			camera.VideoCamera_VxGuid = VxGuid;
			camera.Name = Name;
			camera.VideoCamera_Type = Type;
			camera.CameraType = CameraType;
			camera.VideoCamera_Socket = Socket;
			camera.Videoloss = !Online;
			camera.VideoCamera_Audio = Audio;
			Number = camera.Number;
		}
	}
}
