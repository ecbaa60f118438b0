/*
 * Tests the license storage, the edition and choice dialogs, and the whole licensing run against
 * the current user's registry. Every test reads or writes one value named after the editor type's
 * assembly-qualified name, and Dispose deletes it, so each test starts with nothing stored. Modal
 * dialogs are answered by the delegate given to a Dialogs scope, and the message texts it records
 * are checked afterwards.
 */
extern alias lm;

using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using lm::Talvalix.Genesis.LicenseManager;
using lm::Talvalix.Genesis.NetRix.Licensing;

public class LicenseManagerTests : IDisposable
{
	private Type edition = typeof(Talvalix.Genesis.NetRix.HtmlEditor);

	public void Dispose()
	{
		// CreateSubKey opens the key or creates it, so cleanup works even when a test stored
		// nothing, and passing false makes a missing value no error.
		RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Talvalix\\NetRix Component");
		key.DeleteValue(this.edition.AssemblyQualifiedName, false);
		key.Close();
	}

	[Fact]
	public void StoredLicenseReadsBackItsParts()
	{
		Assert.Equal("", LicenseStorage.getLICFileContent(this.edition));
		LicenseStorage.BuildAndStoreLicenses(null, "design", "serial", this.edition);
		string license = LicenseStorage.getLICFileContent(this.edition);
		// The runtime serial never appears as plain text, yet extraction returns it, so the stored
		// form is encoded and can be read back.
		Assert.DoesNotContain("serial", license);
		Assert.Equal("serial", LicenseStorage.extractFromLicense(EXTRACT.RUNTIME_SN, license));
		Assert.Equal("design", LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, license));
		Assert.Equal("", LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, ""));
	}

	[Fact]
	public void UnreadableOrManipulatedLicenseThrows()
	{
		// Text that is not license content fails with ManagerException, while real content that
		// was altered fails with CryptoException below.
		Assert.Throws<ManagerException>(() => LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, "no license"));
		LicenseStorage.BuildAndStoreLicenses(null, null, "serial", this.edition);
		char[] license = LicenseStorage.getLICFileContent(this.edition).ToCharArray();
		// Swaps the middle character (A becomes B, anything else becomes A), so the length stays
		// the same but the content no longer matches.
		license[license.Length / 2] = license[license.Length / 2] == 'A' ? 'B' : 'A';
		Assert.Throws<CryptoException>(() => LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, new string(license)));
	}

	[Fact]
	public void AssemblySelectReturnsTheSelectedEdition()
	{
		Hashtable found = new Hashtable();
		found.Add(typeof(string), "");
		found.Add(this.edition, "license");
		AssemblySelect dialog = new AssemblySelect();
		dialog.Assemblies = found;
		using (new Dialogs(delegate(Form form)
		{
			form.AcceptButton.PerformClick();
		}))
			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
		// No row is picked by hand, so the dialog returns the first key in the hashtable's own
		// order, which is why the expected value comes from found.Keys.
		Assert.Equal(new ArrayList(found.Keys)[0], dialog.Assembly);
	}

	[Fact]
	public void ChoiceReturnsTheCheckedChoiceAndQuitOnCancel()
	{
		Choice choice = new Choice();
		choice.radioButtonRemove.Checked = true;
		choice.Show();
		choice.AcceptButton.PerformClick();
		Assert.Equal(Choice.ReturnType.remove, choice.ReturnValue);
		choice = new Choice();
		choice.radioButtonPurchase.Checked = true;
		choice.Show();
		choice.CancelButton.PerformClick();
		Assert.Equal(Choice.ReturnType.quit, choice.ReturnValue);
	}

	[Theory]
	[InlineData(null, "radioButtonPurchase", "Please request either a trial key or purchase a regular license.", "Could not complete product registration. Please try again later.")]
	[InlineData("unreadable", "radioButtonTrial", "Either enter an existing serial number, purchase the component now, or request a free trial key.", "Could not complete product registration.")]
	[InlineData(null, "radioButtonSerial", "Please request either a trial key or purchase a regular license.", "Serial number 3304403000-XXXX-XXXX-XXXX-XXXX-XXXX is not valid. (3)")]
	public void ProcessLicensingActsOnTheChoice(string stored, string choice, string hint, string result)
	{
		if (stored != null)
			Registry.CurrentUser.CreateSubKey("Software\\Talvalix\\NetRix Component").SetValue(this.edition.AssemblyQualifiedName, stored);
		string shown = null;
		using (Dialogs dialogs = new Dialogs(delegate(Form form)
		{
			Choice dialog = (Choice) form;
			// The hint is read before any choice is made, so it shows what storage held: an empty
			// store and an unreadable value give different hints.
			shown = Private.Get<Label>(dialog, "labelHint").Text;
			Private.Get<RadioButton>(dialog, choice).Checked = true;
			dialog.SerialNumber = "3304403000-XXXX-XXXX-XXXX-XXXX-XXXX";
			dialog.AcceptButton.PerformClick();
		}))
		{
			LicenseManager.ProcessLicensing();
			Assert.Equal(new object[] {
				"Found assembly 'Talvalix.NetRix.Professional.Editor', which requires to be licensed.\n\nPlease run License Manager to add, change or remove license.",
				result }, dialogs.Messages.ToArray());
		}
		Assert.Equal(hint, shown);
	}
}
