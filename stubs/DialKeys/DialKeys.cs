// Stand-in for the main program, which is not in this repository: a window titled as ShowHide
// looks for, that logs its arguments and the commands it receives through the program's Log.
using System;
using System.Windows.Forms;

class DialKeys: Form
{
	static string[] args;

	[STAThread]
	static void Main(string[] a)
	{
		args=a;
		Application.Run(new DialKeys());
	}

	DialKeys()
	{
		Text="DialKeysControlCenter_"+Environment.UserName;
	}

	protected override void OnShown(EventArgs e)
	{
		Log.init(AppDomain.CurrentDomain.BaseDirectory,"DialKeys.log");
		Log.WriteLine("args:"+string.Join(" ",args));
	}

	protected override void WndProc(ref Message m)
	{
		if(m.Msg>0x400 && m.Msg<0x40A)
			Log.WriteLine("0x{0:x}",m.Msg);
		base.WndProc(ref m);
	}
}
