/*
 * Static logger that writes text either to a file opened by init or to the console, chosen by the
 * consolDirect flag, and flushes the file after each write so each line is written out at once.
 * When consolDirect is false, init must run before any write, since output stays null until then,
 * and close ends the file. stepIn and stepOut print indented entry and exit markers only when
 * functionTrace is set, and they share the step counter as the nesting depth.
 */
using System;
using System.Timers;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;
/// <summary>
/// Summary description for Log.
/// </summary>
class Log
{
	static StreamWriter output = null;
	static bool consolDirect = false;
    // This is for tracing subroutines in the running program
    static bool functionTrace = false;
    static int step = 0;


	public static void init(string dir, string name)
	{
		if(!consolDirect)
		{
 			// dir and name are joined with no separator, so dir must end in one, and CreateText
 			// overwrites any existing file of that name.
 			output=File.CreateText(dir + name);
			output.WriteLine("DialKeys started");
		}
	}
	public static void WriteLine(string s)
	{
		if(consolDirect)
			Console.WriteLine(s);
		else
		{
			output.WriteLine(s);
			output.Flush();
		}
	}
	public static void WriteLine(string s, params object[] objs)
	{
		if(consolDirect)
			Console.WriteLine(s, objs);
		else
		{
			output.WriteLine(s, objs);
			output.Flush();
		}
	}
	public static void WriteLine()
	{
		if(consolDirect)
			Console.WriteLine();
		else
		{
			output.WriteLine();
			output.Flush();
		}
	}
	public static void Exception(Exception e)
	{
		string s = "## exception ## " + e.ToString();

		if(consolDirect)
			Console.WriteLine(s);
		else
		{
			output.WriteLine(s);
			output.Flush();
		}
	}
	public static void Exception(string s, Exception e)
	{
		string s1 = "## exception ## ("+ s +")" + e.ToString();
		if(consolDirect)
			Console.WriteLine(s1);
		else
		{
			output.WriteLine(s1);
			output.Flush();
		}
		
	}

    // This is for subroutine tracing for debug purposes only
    private static string makeStep()
    {
        string sRetVal = "";
        // Each level of depth prepends two spaces, so step 3 gives six spaces.
        for (int i = 0; i < step; i++)
        {
            sRetVal = "  " + sRetVal;
        }
        return sRetVal;
    }
    public static void stepIn(string s)
    {
        if (!functionTrace)
            return;
        Log.WriteLine("step:" + makeStep() + "->" + s);
        // The depth is raised after writing, so an entry line is indented at the caller's level,
        // while stepOut lowers it first so its exit line lines up with the matching entry.
        step++;
    }
    public static void stepOut(string s)
    {
        if (!functionTrace)
            return;
        step--;
        Log.WriteLine("step:" + makeStep() + "<-" + s);
    }

	public static void close()
	{
		if(!consolDirect)
			output.Close();
	}

}
