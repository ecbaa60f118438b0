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
	private Type edition = typeof(Talvalix.Genesis.NetRix.WebEditing.UserInterface.PropertyGrid.ToolBar);

	public void Dispose()
	{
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
		Assert.DoesNotContain("serial", license);
		Assert.Equal("serial", LicenseStorage.extractFromLicense(EXTRACT.RUNTIME_SN, license));
		Assert.Equal("design", LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, license));
		Assert.Equal("", LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, ""));
	}

	[Fact]
	public void UnreadableOrManipulatedLicenseThrows()
	{
		Assert.Throws<ManagerException>(() => LicenseStorage.extractFromLicense(EXTRACT.DESIGNTIME_SN, "no license"));
		LicenseStorage.BuildAndStoreLicenses(null, null, "serial", this.edition);
		char[] license = LicenseStorage.getLICFileContent(this.edition).ToCharArray();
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
		ListBox list = null;
		using (new Dialogs(delegate(Form form)
		{
			list = (ListBox) form.Controls[1];
			list.SelectedIndex = list.Items.Count - 1;
			form.AcceptButton.PerformClick();
		}))
			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
		Assert.Equal(found.Keys, new object[] { ((DictionaryEntry) list.Items[0]).Key, dialog.Assembly });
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
}
