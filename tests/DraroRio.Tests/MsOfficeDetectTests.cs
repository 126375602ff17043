using Microsoft.Win32;
using MsOfficeDetect;
using Xunit;

namespace DraroRio.Tests
{
    public class MsOfficeDetectTests
    {
        [Fact]
        public void IsInstalled_FollowsTheAppsProgIdUnderClassesRoot()
        {
            // Mono keeps HKEY_CLASSES_ROOT in files, so the test registers Access itself.
            Assert.False(msDetect.IsInstalled(msDetect.MSOfficeApp.Access));
            Registry.ClassesRoot.CreateSubKey("Access.Application").Close();
            try
            {
                Assert.True(msDetect.IsInstalled(msDetect.MSOfficeApp.Access));
                Assert.False(msDetect.IsInstalled(msDetect.MSOfficeApp.Word));
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree("Access.Application");
            }
            Assert.False(msDetect.IsInstalled(msDetect.MSOfficeApp.Access));
        }
    }
}
