// Stand-in for the .NET Framework's System.Configuration.Install.Installer and InstallerCollection.
// Mono's System.Configuration.Install is empty: its Installer.Install does nothing, so the
// installer's child installers would never run. Only what the installer and its host call is here.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace System.Configuration.Install
{
    /// <summary>
    /// Base of the installers: installs and uninstalls its child installers
    /// </summary>
    public class Installer : Component
    {
        private readonly InstallerCollection installers = new InstallerCollection();

        /// <summary>
        /// The child installers
        /// </summary>
        public InstallerCollection Installers
        {
            get { return installers; }
        }

        /// <summary>
        /// Installs each child installer in order
        /// </summary>
        /// <param name="stateSaver"></param>
        public virtual void Install(IDictionary stateSaver)
        {
            foreach (Installer installer in installers)
            {
                installer.Install(stateSaver);
            }
        }

        /// <summary>
        /// Calls OnBeforeUninstall, then uninstalls each child installer
        /// </summary>
        /// <param name="savedState"></param>
        public virtual void Uninstall(IDictionary savedState)
        {
            OnBeforeUninstall(savedState);
            // Children are uninstalled in order here. The .NET Framework's Installer goes in
            // reverse order and carries on past a child that throws.
            foreach (Installer installer in installers)
            {
                installer.Uninstall(savedState);
            }
        }

        /// <summary>
        /// Performed prior to an Uninstall.
        /// </summary>
        /// <param name="savedState"></param>
        protected virtual void OnBeforeUninstall(IDictionary savedState)
        {
        }
    }

    /// <summary>
    /// The child installers of an installer
    /// </summary>
    public class InstallerCollection : Collection<Installer>
    {
        /// <summary>
        /// Adds the installers in order
        /// </summary>
        /// <param name="value"></param>
        public void AddRange(Installer[] value)
        {
            foreach (Installer installer in value)
            {
                Add(installer);
            }
        }
    }
}
