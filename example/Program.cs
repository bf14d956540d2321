using System;
using PocketSettings;

namespace Example
{
	/// <summary>
	/// Uses PocketSettings as a caller would:
	/// get KEY | set KEY VALUE | add KEY VALUE | delete KEY | (no arguments) list all
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			Settings settings = new Settings();

			if(args.Length == 0){
				foreach(string key in settings.AllSettings.AllKeys){
					Console.WriteLine(key + "=" + settings.getSetting(key));
				}
				return;
			}

			switch(args[0]){
				case "get":
					Console.WriteLine(settings.getSetting(args[1]));
					return;
				case "set":
					settings.setSetting(args[1], args[2]);
					break;
				case "add":
					settings.AddSetting(args[1], args[2]);
					break;
				case "delete":
					settings.DeleteSetting(args[1]);
					break;
			}
			settings.SaveSettings();
		}
	}
}
