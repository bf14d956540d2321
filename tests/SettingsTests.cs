/*
 * xUnit tests that drive Settings through its file on disk. Each test starts from a known
 * Settings.xml, either deleted so the constructor creates it or written by hand, then checks
 * values in memory and again after a new Settings reads the file. The order of delete, construct,
 * save and reload within a test decides what each assertion sees.
 */
using System.IO;
using System.Xml;
using Xunit;

namespace PocketSettings.Tests
{
	// One class, so the tests run one at a time: they share the Settings.xml next to the assembly.
	public class SettingsTests
	{
		/// <summary>
		/// The file the tests expect Settings to use, found beside the assembly that holds
		/// Settings.
		/// </summary>
		private static readonly string m_file = Path.Combine(
			Path.GetDirectoryName(typeof(Settings).Assembly.Location), "Settings.xml");

		/// <summary>
		/// Deleting first means the constructor finds no file, so a test starting here begins with
		/// an empty store.
		/// </summary>
		private static Settings Fresh()
		{
			File.Delete(m_file);
			return new Settings();
		}

		/// <summary>
		/// Wraps the given text in configuration and appSettings, so pairs must be complete add
		/// elements, each ending in a newline.
		/// </summary>
		private static void WriteFile(string pairs)
		{
			File.WriteAllText(m_file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<configuration>\n\t<appSettings>\n"
				+ pairs + "\t</appSettings>\n</configuration>\n");
		}

		[Fact]
		public void FirstRunCreatesEmptyFileAndLaterRunsLoadIt()
		{
			Settings settings = Fresh();
			Assert.Empty(settings.AllSettings);
			XmlDocument doc = new XmlDocument();
			doc.Load(m_file);
			Assert.Equal("configuration", doc.DocumentElement.Name);
			XmlNode appSettings = doc.DocumentElement.FirstChild;
			Assert.Equal("appSettings", appSettings.Name);
			Assert.False(appSettings.HasChildNodes);

			WriteFile("\t\t<add key=\"Key1\" value=\"Value1\"/>\n\t\t<add key=\"Key2\" value=\"Value2\"/>\n");
			settings = new Settings();
			Assert.Equal(2, settings.AllSettings.Count);
			Assert.Equal("Value1", settings.getSetting("Key1"));
			Assert.Equal("Value2", settings.getSetting("Key2"));

			// A hand-edited file: comments before and inside appSettings, an add without a value.
			File.WriteAllText(m_file, "<configuration>\n\t<!-- a -->\n\t<appSettings>\n\t\t<!-- b -->\n"
				+ "\t\t<add key=\"Key1\" value=\"Value1\"/>\n\t\t<add key=\"Key2\"/>\n\t</appSettings>\n</configuration>\n");
			settings = new Settings();
			Assert.Equal(2, settings.AllSettings.Count);
			Assert.Equal("Value1", settings.getSetting("Key1"));
			// An add with no value attribute is expected to load as an empty string, not null.
			Assert.Equal("", settings.AllSettings["Key2"]);
		}

		[Fact]
		public void SetValuesAreSavedAndReplaced()
		{
			Settings settings = Fresh();
			Assert.True(settings.setSetting("A", "1"));
			Assert.True(settings.setSetting("B", "x"));
			Assert.True(settings.setSetting("A", "2"));
			settings.SaveSettings();

			settings = new Settings();
			Assert.Equal("2", settings.getSetting("A"));
			Assert.Equal("x", settings.getSetting("B"));
			// A key never set reads as an empty string through getSetting, while the AllSettings
			// indexer gives null.
			Assert.Equal("", settings.getSetting("missing"));
		}

		[Fact]
		public void AddJoinsValuesOfAKey()
		{
			Settings settings = Fresh();
			settings.setSetting("A", "1");
			// Adding to an existing key joins old and new values with a comma: 1 then 2 gives 1,2.
			Assert.True(settings.AddSetting("A", "2"));
			Assert.Equal("1,2", settings.getSetting("A"));
			settings.SaveSettings();

			Assert.Equal("1,2", new Settings().getSetting("A"));
		}

		[Fact]
		public void DeletedKeyIsGoneAfterSaveAndLoad()
		{
			Settings settings = Fresh();
			settings.setSetting("A", "1");
			settings.setSetting("B", "2");
			settings.SaveSettings();
			// A was saved once already, so the second save must drop it from a file that holds it.
			Assert.True(settings.DeleteSetting("A"));
			settings.SaveSettings();

			settings = new Settings();
			Assert.Null(settings.AllSettings["A"]);
			Assert.Equal("2", settings.getSetting("B"));
		}

		[Fact]
		public void ReloadGivesTheFileValuesNotDoubled()
		{
			WriteFile("\t\t<add key=\"A\" value=\"1\"/>\n");
			Settings settings = new Settings();
			WriteFile("\t\t<add key=\"A\" value=\"2\"/>\n");
			// Expecting exactly 2 checks that reloading replaces the earlier value rather than
			// keeping or joining it.
			settings.LoadSettings();
			Assert.Equal("2", settings.getSetting("A"));
		}

		[Fact]
		public void LoadWithoutFileThrows()
		{
			Settings settings = Fresh();
			// The constructor recreated the file, so it is deleted again to make LoadSettings find
			// none.
			File.Delete(m_file);
			Assert.Throws<FileNotFoundException>(() => settings.LoadSettings());
		}
	}
}
