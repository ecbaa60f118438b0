/*
 * Finds which editions of the editor component sit beside the executable, lets the user pick one,
 * reads that edition's stored license, checks its serial number and then offers remove, purchase,
 * enter-serial or trial actions in a Choice dialog. Main only calls ProcessLicensing, which runs
 * the whole flow from top to bottom. It loads candidate assemblies and maps each loaded assembly
 * name to a ControlType. It collects each HtmlEditor type with its license text into a Hashtable,
 * narrows that to one type (directly or through AssemblySelect), then validates and acts. Licenses
 * are read and written through LicenseStorage and removed by deleting the per-type value under a
 * current-user registry key.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.Win32;

using Talvalix.Genesis.NetRix.Licensing;

using Talvalix.Genesis.Core;

namespace Talvalix.Genesis.LicenseManager

{
	/// <summary>
	///  Class for handling and starting License Manager.
	/// </summary>
	/// 
	public class LicenseManager
	{
		/// <summary>
		/// The ordinal values matter: a serial's seventh character is parsed as a digit and cast to
		/// this enum, so Adv is 1, Std 2, Pro 3, Browser 4 and UI 5.
		/// </summary>
		public enum ControlType { Unknown, Adv, Std, Pro, Browser, UI };	// Type of Control
		/// <summary>
		/// A serial whose third character equals this digit is treated as a trial key, and its
		/// validation result is then read as an expiry day count.
		/// </summary>
		private const char TRIAL = (char) '0';
		#region Main

		/// <summary>
		/// The main entry point to Genesis License Manager.
		/// </summary>
		[STAThread]
		static void Main()
		{
			ProcessLicensing();
		}


		internal static void ProcessLicensing()
		{
			// Keys are the HtmlEditor Type from each recognised assembly, and values are its
			// license text as read by LicenseStorage.
			Hashtable assembliesFound = new Hashtable(3);
			string license = "";
			Type useAssembly = null;

			ControlType assembly = ControlType.Unknown;

			// try to load all assemblies 
			string binPath = Path.GetDirectoryName(Application.ExecutablePath);

			// Each load is tried on its own and any failure is swallowed, so a missing edition
			// simply drops out of the scan below.
			try { Assembly.LoadFile(Path.Combine(binPath, "Talvalix.NetRix.Advanced.Editor.dll"));	 }	catch {}
			try { Assembly.LoadFile(Path.Combine(binPath, "Talvalix.NetRix.Standard.Editor.dll"));	 }	catch {}
			try { Assembly.LoadFile(Path.Combine(binPath, "Talvalix.Genesis.NetRix.Browser.dll"));	 }	catch {}
			try { Assembly.LoadFile(Path.Combine(binPath, "Talvalix.NetRix.Professional.Editor.dll"));}	catch {}
			try { Assembly.LoadFile(Path.Combine(binPath, "Talvalix.Genesis.NetRix.UI.dll"));	}	catch {}



			// find loaded assemblies and scan them for license strings
			foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
			{
				// Only assemblies whose simple name matches one of these cases are scanned;
				// everything else in the AppDomain, framework assemblies included, maps to Unknown
				// and is skipped.
				switch (loaded.GetName().Name)
				{
					case "Talvalix.NetRix.Advanced.Editor":		assembly = ControlType.Adv; break;
					case "Talvalix.NetRix.Standard.Editor":		assembly = ControlType.Std; break;
					case "Talvalix.NetRix.Browser":				assembly = ControlType.Browser; break;
					case "Talvalix.NetRix.Professional.Editor":	assembly = ControlType.Pro; break;
					case "Talvalix.Genesis.NetRix.UI":			assembly = ControlType.UI; break;
					default: assembly = ControlType.Unknown; break;
				}

				if (assembly != ControlType.Unknown)
				{
					// Passing false makes GetType return null instead of throwing when the
					// assembly lacks the type, so such an assembly is not added.
					useAssembly = loaded.GetType("Talvalix.Genesis.NetRix.HtmlEditor", false);

					if (useAssembly != null) {
						
					
						license = LicenseStorage.getLICFileContent(useAssembly);
						assembliesFound.Add(useAssembly, license);
					}

				}
			}




			// With no editions the program exits, with one it is used after a notice, and with two
			// or more AssemblySelect lets the user pick; cancelling that dialog ends
			// ProcessLicensing with no further action.
			switch(assembliesFound.Count)
			{
				case 0:						MessageBox.Show("No assemblies found. Please re-install the License Manager into the same folder like NetRix working assemblies.", "No assembly found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);						Application.Exit(); return;
				case 1: ArrayList tmp = new ArrayList(assembliesFound.Keys); useAssembly = (Type) tmp[0];
					  MessageBox.Show("Found assembly '" + useAssembly.Assembly.GetName().Name + "', which requires to be licensed.\n\nPlease run License Manager to add, change or remove license.", "Assembly found", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					  license = assembliesFound[useAssembly].ToString();
					  break;
				default: AssemblySelect dialog = new AssemblySelect();
					  // Must be set before ShowDialog, because the dialog binds this table to its
					  // list in its Load handler.
					  dialog.Assemblies = assembliesFound;
					  if (dialog.ShowDialog() == DialogResult.OK) {
						  // OK is only enabled once a list item is selected, so dialog.Assembly
						  // returns a Type that is a key of the table here.
						  useAssembly = dialog.Assembly;
						  license = assembliesFound[useAssembly].ToString();
					  } else {
						  return;
					  }
					  break;
			}

			// This second mapping accepts more names than the scan above; its result is what the
			// serial's edition digit is compared against in the purchaseCode case.
			switch (useAssembly.Assembly.GetName().Name)
			{
				case "Talvalix.NetRix.Advanced.Editor":			
				case "Talvalix.Genesis.NetRix.Editor":			assembly = ControlType.Adv; break;

				case "Talvalix.NetRix.Standard.Editor":			
				case "Talvalix.Genesis.NetRix.EditorLight":		assembly = ControlType.Std; break;
				
				case "Talvalix.Genesis.NetRix.Browser":
				case "Talvalix.NetRix.Browser":					assembly = ControlType.Browser;break;

				case "Talvalix.NetRix.Professional.Editor":		
				case "Talvalix.Genesis.NetRix.EditorPro":		assembly = ControlType.Pro; break;
				
				case "Talvalix.Genesis.NetRix.UI":				assembly = ControlType.UI;	break;

				default: assembly = ControlType.Unknown; break;
			}

			// now we have the usable assembly and its license for reference

			string serial = null;
			// Holds the ESell result: -1 and -2 mark an invalid or unreadable serial, and for a
			// trial key any other value is a day count from 1 January 2000.
			int state = 0;

			#region valid license
				

				try
				{
					eSell ESell = new eSell();

					if (ESell.Problem) {
						Error("Problem loading eSellerate crypto module. Please re-install application as Administrator.");
						Application.Exit();
					}

					Choice choiceDialog = new Choice();
					choiceDialog.AssemblyName.Text = string.Format("{0} v{1}", useAssembly.FullName, useAssembly.Assembly.GetName().Version.ToString(4));
					choiceDialog.TopMost = true;
					choiceDialog.ShowInTaskbar = true;

					// Either handled exception leaves serial empty and state at -2, which selects
					// the branch offering purchase or trial below.
					try {
						// extract serial number
						serial = choiceDialog.SerialNumber = LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, license);
						state = ESell.ValidateSerialNumber(serial, eSellKeys.GetKey("PUBLISHERKEY"));
					} catch (ManagerException) {
					
						serial = ""; state = -2;

					} catch (CryptoException) {

						serial = ""; state = -2;

						RegistryKey Key = Registry.CurrentUser.OpenSubKey("Software\\Talvalix\\NetRix Component", true);
						// On a cryptographic failure the stored license value for this type is
						// deleted, so the next run starts with no license.
						Key.DeleteValue(useAssembly.AssemblyQualifiedName);
						Key.Close();
						Error("Previous key has been removed due to cryptographic failure. Possibly the key was manipulated.\nPlease register again or purchase a valud key.");

					} catch (Exception e) {
						throw e;
					}

					// The branches choose the dialog's options from the validation outcome; their
					// order matters, because serial[2] is only read after the empty-serial case
					// has been excluded.
					if (state == -1 && serial.Length > 0 ) {
						Error("Serial number '" + serial + "' is not valid. (2)");
					} else if (state == -2) {
						// license not valid, present choices to user
						choiceDialog.EnableRemove = false;
						choiceDialog.EnablePurchase = true;
						choiceDialog.EnableTry = true;
						choiceDialog.radioButtonPurchase.Checked = true;
						choiceDialog.labelTrialDays.Text = "(30 days left)";
						choiceDialog.SetHint("Either enter an existing serial number, purchase the component now, or request a free trial key.");
					} else if (serial.Length == 0) {
						// no license available
						// license not valid, present choices to user
						choiceDialog.EnableRemove = false;
						choiceDialog.EnablePurchase = true;
						choiceDialog.EnableTry = true;
						choiceDialog.radioButtonPurchase.Checked = true;
						choiceDialog.labelTrialDays.Text = "(30 day trial period)";
						choiceDialog.SetHint("Please request either a trial key or purchase a regular license.");
					} else if (serial[2] == LicenseManager.TRIAL) {
					
						// trial key
						DateTime today = DateTime.Now;
						// Example: a state of 366 gives an expiry of 1 January 2001, because 2000
						// has 366 days.
						DateTime expire = new DateTime(2000,1,1).AddDays(state);

						if (today > expire) {
						
							choiceDialog.EnableTry = false;
							choiceDialog.radioButtonPurchase.Checked = true;
							choiceDialog.TryNotice = string.Format("This component is licensed as a trial version for 30 days. The trial license has been expired. Please purchase your key now.");
							choiceDialog.labelTrialDays.Text = "(Trial License Expired)";

						} else {
						
							// you have a trial key 
							choiceDialog.EnableTry = false;
							choiceDialog.radioButtonPurchase.Checked = true;
							// TimeSpan.Days truncates, so an expiry 10.5 days away gives Days 10
							// and shows 11 days left.
							choiceDialog.TryNotice = string.Format("This component is licensed as a trial version for 30 days. You have {0} days left. ", ((expire-today).Days+1));
							choiceDialog.labelTrialDays.Text = string.Format("(You have {0} days left to try)", (expire-today).Days+1);
							
						}
						choiceDialog.EnableRemove = false;
					} else {
						// license already assigned
						choiceDialog.EnableRemove = true;
						choiceDialog.EnablePurchase = false;
						choiceDialog.EnableTry = false;
						choiceDialog.radioButtonRemove.Checked = true;
						choiceDialog.labelTrialDays.Text = "(Option not available)";
						choiceDialog.SetHint("You've already purchased and licensed this component. To transfer the license just copy and paste the serial key and choose the Remove option.");
					}



					// show dialog
					choiceDialog.ShowDialog();

					// The dialog's ReturnValue, not its DialogResult, decides which action runs.
					Choice.ReturnType returnFromDialog = choiceDialog.ReturnValue;
					// Set by any step that fails, so the later steps in the same case are skipped.
					bool early = false;

					// handle choices
					switch (returnFromDialog)
					{
						case Choice.ReturnType.remove:

							RegistryKey remove = Registry.CurrentUser.OpenSubKey("Software\\Talvalix\\NetRix Component", true);
							
							remove.DeleteValue(useAssembly.AssemblyQualifiedName);
							remove.Close();
							
							Success("The license is no longer valid on this machine. Please remove the control from designer surface.");
							break;
						case Choice.ReturnType.purchase:
							// if vendor shop is known, open it
							RegistryKey vendorKey = Registry.LocalMachine.OpenSubKey("Software\\Talvalix\\NetRix Component\\Vendor", true);
							// A vendor key with both URL and Name only opens that shop in a
							// browser and installs nothing here; without such a key ESell runs a
							// purchase for this type's non-trial product and the generated serial
							// is stored.
							if ( vendorKey != null && vendorKey.ValueCount > 0) {
								Object url = vendorKey.GetValue("URL");
								Object name = vendorKey.GetValue("Name");
								if ( name != null && url != null ) {
									try {
										ProcessStartInfo startInfo = new ProcessStartInfo("IExplore.exe");
										startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
										startInfo.Arguments = url.ToString();
										System.Diagnostics.Process.Start(startInfo);
									} catch (Exception x) {
										MessageBox.Show("Cannot access " + name + "'s shop. Please try the address\n'" + url.ToString() + "' manually.\n\nError message: " + x.Message, "Error accessing shop", MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
								}
							} else {
								// if not, eSellerate pattern,
								state = ESell.Purchase(eSellKeys.GetKey("PUBLISHERID"),
													eSellKeys.GetESeller(useAssembly,false),
													null,
													eSellKeys.GetKey("ACTIVATIONID") );
										
								if (state != 0 ) {

									Error("Could not complete product registration. Please try again later.");

								} else {
								
									// A zero return from Purchase alone is not enough; at least
									// one serial must have been generated before one is read and
									// stored.
									if (ESell.GetSerialNumberCount() == 0) {
										Error("No valid serial number generated.");
										early = true;
									} 
											
									if (!early) {
										string newSerial = ESell.GetSerialNumber(1);

										LicenseStorage.BuildAndStoreLicenses(null, null, newSerial, useAssembly);
				
										Success("Your license was successfully installed.\n\nPlease note your serial number for further reference: " + newSerial + ".");
									}
								}
							}
							break;
					
						case Choice.ReturnType.quit:

							Application.Exit();
							break;

						case Choice.ReturnType.purchaseCode:
								
							serial = choiceDialog.SerialNumber;
							// Only a serial with the same length as this template string is passed
							// to ESell; any other length is rejected as -1 without a call.
							if (serial.Length != "330440?000-XXXX-XXXX-XXXX-XXXX-XXXX".Length) {
								state = -1;
							} else {
								state = ESell.ValidateSerialNumber(serial, eSellKeys.GetKey("PUBLISHERKEY"));
							}
								
							if (state == -1 ) {

								Error("Serial number " + serial + " is not valid. (3)");
								early = true;

							} else if (serial[2] == LicenseManager.TRIAL) {

								// if trial license already out of date, show order dialog
								DateTime today = DateTime.Now;
								DateTime expire = new DateTime(2000,1,1).AddDays(state);
								DialogResult result2;

								// user input serial number with already expired key
								if (today > expire ) {
									result2 = MessageBox.Show("Your Trial License is out of date.\n\nIf you want to use NetRix any longer you must purchase now.\n\nDo you want to start the eSellerate purchase module now?", "License not valid", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
									if (DialogResult.Yes == result2) { // goto purchase
										// Jumps into the purchase case, so a user who entered an
										// expired trial key can buy straight away.
										goto case Choice.ReturnType.purchase;
									}
									early = true; 
									break;
								}

							}

							// check assembly against serial
							if (!early) {
								// The seventh character is read as a digit and cast to
								// ControlType; for example '3' yields Pro, which must equal the
								// edition mapped above or the serial is refused. A non-digit makes
								// Convert.ToInt32 throw, which the outer handler reports.
								ControlType type = (ControlType) Convert.ToInt32(serial[6].ToString());
								if (type != assembly) {
										Error("This is not a valid serial number for this version (" + useAssembly.FullName + ").\n\nPlease download the version you like and purchase the right component.");
										early = true;
								}
							}

							if (!early) {
										
								 // Stores the license only after the length, validation,
								 // trial-expiry and edition checks have all passed.
								 LicenseStorage.BuildAndStoreLicenses(null, null, serial, useAssembly);

								 Success("Your license was successfully installed.\n\nPlease note your serial number for further reference: " + serial + ".");
							}
							break;

						case Choice.ReturnType.trial:
							
							// Same flow as the ESell purchase path, but GetESeller receives true,
							// asking for this type's trial product.
							state = ESell.Purchase(eSellKeys.GetKey("PUBLISHERID"),
								eSellKeys.GetESeller(useAssembly,true),
								null,
								eSellKeys.GetKey("ACTIVATIONID") );
										
							if (state != 0 ) {
								Error("Could not complete product registration.");
								early = true;
							} else if (ESell.GetSerialNumberCount() == 0) {
								Error("No valid serial number generated.");
								early = true;
							}
											
							if (!early) {
								string newSerial = ESell.GetSerialNumber(1);
								LicenseStorage.BuildAndStoreLicenses(null, null, newSerial, useAssembly);
								Success("Your license was successfully installed.\n\nPlease note your serial number for further reference: " + newSerial + ".");

								
							}
							break;
						default:
							Error("Unknown registration type.");
							break;
					}

				} catch (Exception e) {
					// Any exception not handled earlier, including one rethrown from the serial
					// extraction, ends here as a single error box.
					Error("Error in control validation. " + e.Message);
				}
		}
		
		#endregion
			#endregion

		#region misc
		private static void Error(string text) {
			MessageBox.Show(text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		private static void Success(string text) {
			MessageBox.Show(text, "Success", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	
		#endregion

	}

}
