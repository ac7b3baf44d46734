/*
 * Assembly-level attribute that carries a license key string, set once through its constructor.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Dranetia
{
	[AttributeUsage(AttributeTargets.Assembly)]
	public class DranetiaLicenseKey : Attribute
	{
		public string LicenseKey { get; private set; }

		public DranetiaLicenseKey(string txt)
		{
			LicenseKey = txt;
		}
	}
}
