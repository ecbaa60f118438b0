// Stand-in for the eSellerate engine, the vendor's billing and licence service, which cannot be
// had here and is not rebuilt. It validates no serial (-1), completes no purchase (answers
// unpaid), hands out no serial numbers and holds no keys, so no license check can be passed.
using System;

namespace Talvalix.Genesis.Core
{
	/// <summary>
	/// Stand-in for the eSellerate engine.
	/// </summary>
	public class eSell
	{
		/// <summary>
		/// The engine's crypto module loaded.
		/// </summary>
		public bool Problem
		{
			get { return false; }
		}

		/// <summary>
		/// Refuses every serial number.
		/// </summary>
		public int ValidateSerialNumber(string serial, string publisherKey)
		{
			return -1;
		}

		/// <summary>
		/// Answers every purchase as not paid (non-zero).
		/// </summary>
		public int Purchase(string publisherId, string eSeller, string previewCertificate, string activationId)
		{
			return 1;
		}

		public int GetSerialNumberCount()
		{
			return 0;
		}

		public string GetSerialNumber(int index)
		{
			return "";
		}
	}

	/// <summary>
	/// Stand-in for the engine's key table: it holds no keys.
	/// </summary>
	public class eSellKeys
	{
		public static string GetKey(string name)
		{
			return "";
		}

		public static string GetESeller(Type editor, bool trial)
		{
			return "";
		}
	}
}
