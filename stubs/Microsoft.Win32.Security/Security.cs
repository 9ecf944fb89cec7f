// Replacement for the Windows security wrapper that the install helper calls, on Linux permissions
// through Mono.Posix: Users stands for the "other" bits, and a key of HKEY_LOCAL_MACHINE for its
// folder in Mono's registry.
using System;
using System.Collections;
using System.IO;
using Mono.Unix;

namespace Microsoft.Win32.Security
{
	public enum SECURITY_INFORMATION { DACL_SECURITY_INFORMATION=4 }

	public enum AccessType: uint { GENERIC_ALL=0x10000000 }

	public class Sid
	{
		public string CanonicalName="Users";
	}

	public class Sids
	{
		public static Sid Users=new Sid();
	}

	public class Ace
	{
		public Sid Sid;
		public AccessType AccessType;
	}

	public class AceAccessAllowed: Ace
	{
		public AceAccessAllowed(Sid sid, AccessType accessType)
		{
			Sid=sid;
			AccessType=accessType;
		}
	}

	public class Dacl: ArrayList
	{
		public void AddAce(Ace ace)
		{
			Add(ace);
		}
	}

	public class Win32Consts
	{
		public static IntPtr HKEY_LOCAL_MACHINE=(IntPtr)2;
	}

	public class Win32
	{
		static ArrayList keys=new ArrayList();

		/// <summary>
		/// hKey is ignored in this stub, and every subkey is looked up under LocalMachine. Win32
		/// RegOpenKey, by contrast, opens the subkey relative to the hKey it is given.
		/// </summary>
		public static int RegOpenKey(IntPtr hKey, string subKey, out IntPtr phkResult)
		{
			string path=Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			path=(path==null?"/etc/mono/registry":path)+"/LocalMachine/"+subKey.ToLower().Replace('\\','/');
			phkResult=IntPtr.Zero;
			if(!Directory.Exists(path))
				return 2;
			phkResult=(IntPtr)(keys.Add(path)+1);
			return 0;
		}

		internal static string path(IntPtr hKey)
		{
			return (string)keys[(int)hKey-1];
		}
	}

	public class SecurityDescriptor
	{
		public Dacl Dacl=new Dacl();

		// GENERIC_READ, GENERIC_WRITE and GENERIC_EXECUTE are r, w and x shifted up by 29 bits.
		public static SecurityDescriptor GetFileSecurity(string path, SECURITY_INFORMATION info)
		{
			SecurityDescriptor sd=new SecurityDescriptor();
			uint other=(uint)UnixFileSystemInfo.GetFileSystemEntry(path).FileAccessPermissions&7;
			if(other!=0)
				sd.Dacl.AddAce(new AceAccessAllowed(Sids.Users,other==7?AccessType.GENERIC_ALL:(AccessType)(other<<29)));
			return sd;
		}

		public static SecurityDescriptor GetRegistryKeySecurity(IntPtr hKey, SECURITY_INFORMATION info)
		{
			return GetFileSecurity(Win32.path(hKey),info);
		}

		public void SetDacl(Dacl dacl)
		{
			Dacl=dacl;
		}

		public void SetFileSecurity(string path, SECURITY_INFORMATION info)
		{
			UnixFileSystemInfo entry=UnixFileSystemInfo.GetFileSystemEntry(path);
			uint other=0;
			foreach(Ace ace in Dacl)
				other|=ace.AccessType==AccessType.GENERIC_ALL?7:(uint)ace.AccessType>>29;
			entry.FileAccessPermissions=entry.FileAccessPermissions&~FileAccessPermissions.OtherReadWriteExecute|(FileAccessPermissions)other;
		}

		public void SetRegistryKeySecurity(IntPtr hKey, SECURITY_INFORMATION info)
		{
			SetFileSecurity(Win32.path(hKey),info);
		}
	}
}
