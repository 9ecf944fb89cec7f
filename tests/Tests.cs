using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using WindowsApplication3;
using Xunit;

// The programs run under mono as a user runs them; the main program is its stand-in, DialKeys.
public class Tests
{
	static string bin=AppDomain.CurrentDomain.BaseDirectory+"/";

	// A run that ends in a message box fails the test when its time is up.
	static void Run(string file, string args)
	{
		Process.Start(file,args).WaitForExit(30000);
	}

	static string WaitForLog(string dir, string text)
	{
		string log=dir+"/DialKeys.log";
		for(int i=0; i<100 && !(File.Exists(log) && File.ReadAllText(log).Contains(text)); i++)
			Thread.Sleep(200);
		return File.ReadAllText(log);
	}

	// Runs the install helper in a copy of the build folder, whose files and registry key have no
	// "other" bits, and checks that they all get rwx.
	static string Install(string args)
	{
		string registry=Path.GetTempPath()+Path.GetRandomFileName();
		string key=registry+"/LocalMachine/software/galmefen ltd/dialkeys";
		string dir=registry+"/bin";
		Directory.CreateDirectory(key);
		Run("chmod","755 \""+key+"\"");
		Run("cp","-r "+bin+" "+dir);
		File.Delete(dir+"/DialKeys.log");
		Run("chmod","-R o= "+dir);
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH",registry);
		Run("mono",dir+"/WindowsApplication3.exe "+args);
		Run("find","\""+key+"\" "+dir+" ! -perm -o=rwx ! -name DialKeys.log -fprint "+registry+"/denied");
		Assert.Equal("",File.ReadAllText(registry+"/denied"));
		return dir;
	}

	[Fact]
	public void InstallGrantsUsersAndStartsTheMainProgram()
	{
		Assert.Contains("args:desktop",WaitForLog(Install(""),"args:"));
		Run("mono",bin+"ShowHide.exe 16");
	}

	[Fact]
	public void InstallWithEOMGrantsUsersAndStartsNothing()
	{
		Assert.False(File.Exists(Install("EOM")+"/DialKeys.log"));
	}

	[Fact]
	public void SetFilePermReportsAPathItCannotRead()
	{
		StringWriter output=new StringWriter();
		Console.SetOut(output);
		Form1.setFilePerm("/no/such/path");
		Assert.StartsWith("File security setting excpetion:",output.ToString());
	}

	[Fact]
	public void ShowHideSendsEachCommandToTheMainProgram()
	{
		File.Delete(bin+"DialKeys.log");
		Process mainProgram=Process.Start("mono",bin+"DialKeys.exe");
		WaitForLog(bin,"args:");
		foreach(string command in new string[] {"SHOW","hide","1033",""})
			Run("mono",bin+"ShowHide.exe "+command);
		Assert.EndsWith("0x405\n0x406\n0x409\n0x407\n",WaitForLog(bin,"0x407"));
		Run("mono",bin+"ShowHide.exe 16");
		mainProgram.WaitForExit(30000);
	}
}
