using System;
using System.Collections;
using System.Configuration.Install;
using MorphVOXCheck;
using Xunit;

namespace VoiceChanger.Tests
{
    public class InstallerCheckTests
    {
        // Mono's InstallContext keeps a leading "/" in the key, so the parameters are given as name=value.
        static InstallerCheckMorphVOX Installer(params string[] args)
        {
            var installer = new InstallerCheckMorphVOX();
            installer.Context = new InstallContext(null, args);
            return installer;
        }

        [Fact]
        public void InstallRefusesWhenTheProgramIsNotInstalled()
        {
            var installer = Installer("addon=Pack", "product=Nowhere Program " + Guid.NewGuid().ToString("N"),
                "productID=7", "version=1.0.0", "pcode=P1");
            using (var closer = new ModalCloser())
            {
                var e = Assert.Throws<InstallException>(() => installer.Install(new Hashtable()));
                Assert.Contains("1.0.0", e.Message);
                Assert.Equal(new[] { typeof(FormMorphVOXUpdate) }, closer.Closed);
            }
        }
    }
}
