using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Talvalix.Genesis.NetRix.Licensing
{
	/// <summary>
	/// Reads and writes the stored license of an edition. The license lives in the per-user key
	/// below, in a value named by the edition's assembly-qualified type name. Its two parts, the
	/// runtime and the design-time serial, are stored protected by the framework's data
	/// protection for the current user, so that a changed value is detected when it is read.
	/// </summary>
	internal class LicenseStorage
	{
		internal const string KEY = "Software\\Talvalix\\NetRix Component";

		private LicenseStorage()
		{
		}

		/// <summary>
		/// Returns the stored license of the given editor type, or "" when none is stored.
		/// </summary>
		internal static string getLICFileContent(Type type)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY);
			if (key == null)
				return "";
			object value = key.GetValue(type.AssemblyQualifiedName);
			key.Close();
			return value == null ? "" : value.ToString();
		}

		/// <summary>
		/// Returns one part's serial of a stored license; "" for an empty license. Throws
		/// ManagerException when the license cannot be read, and CryptoException when its
		/// protection shows that it was changed.
		/// </summary>
		internal static string extractFromLicense(EXTRACT part, string license)
		{
			if (license == null || license.Length == 0)
				return "";
			byte[] data;
			try
			{
				data = Convert.FromBase64String(license);
			}
			catch (FormatException e)
			{
				throw new ManagerException("The stored license cannot be read.", e);
			}
			string text;
			try
			{
				text = Encoding.UTF8.GetString(ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser));
			}
			catch (CryptographicException e)
			{
				throw new CryptoException("The stored license failed its integrity check.", e);
			}
			string[] parts = text.Split('\n');
			if (parts.Length != 2)
				throw new ManagerException("The stored license has no " + part + " part.", null);
			return parts[(int) part];
		}

		/// <summary>
		/// Builds the runtime and design-time parts (a null part takes the serial) and stores them
		/// protected for the given editor type.
		/// </summary>
		internal static void BuildAndStoreLicenses(string runtime, string designtime, string serial, Type type)
		{
			string text = (runtime == null ? serial : runtime) + "\n" + (designtime == null ? serial : designtime);
			byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser);
			RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY);
			key.SetValue(type.AssemblyQualifiedName, Convert.ToBase64String(data));
			key.Close();
		}
	}

	/// <summary>
	/// A stored license is there but cannot be read.
	/// </summary>
	internal class ManagerException : Exception
	{
		internal ManagerException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>
	/// A stored license failed its integrity check; it was possibly manipulated.
	/// </summary>
	internal class CryptoException : Exception
	{
		internal CryptoException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
