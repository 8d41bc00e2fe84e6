// Stand-in for the .NET Framework's InstallUtil.
// Mono's installutil only knows Mono's empty System.Configuration.Install, and calls Install even
// for /u. This one runs an assembly's installers through the stand-in System.Configuration.Install.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace Torleren.Ampla.InstallUtil
{
    /// <summary>
    /// Installs, or with /u uninstalls, the [RunInstaller(true)] installers of an assembly
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// InstallUtil [/u] assembly
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            bool uninstall = args[0] == "/u";
            Assembly assembly = Assembly.LoadFrom(args[args.Length - 1]);
            foreach (Type type in assembly.GetTypes())
            {
                RunInstallerAttribute runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (typeof(Installer).IsAssignableFrom(type) && runInstaller != null && runInstaller.RunInstaller)
                {
                    using (Installer installer = (Installer)Activator.CreateInstance(type))
                    {
                        // Unlike the .NET Framework's InstallUtil, no Commit follows Install and a
                        // failure is not rolled back.
                        if (uninstall)
                        {
                            installer.Uninstall(new Hashtable());
                        }
                        else
                        {
                            installer.Install(new Hashtable());
                        }
                    }
                }
            }
        }
    }
}
