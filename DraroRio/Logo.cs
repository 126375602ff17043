/*
 * Chooses the logo image: a user image file when settings ask for one and it exists, otherwise the
 * built-in splash resource. When the file is missing or loading throws, it switches the file
 * option off and saves settings, so later calls go straight to the resource. A second method gives
 * the file path for display, or a translated prompt when no file exists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace DraroRio
{
    public static class Logo
    {
        public static Image GetImage()
        {
            try
            {
                Image logoImage;
                // The file path is only checked when this setting is on.
                if (GeneralSettings.LogoFromFile)
                {
                    if (File.Exists(GeneralSettings.LogoFilePath))
                    {
                        logoImage = Image.FromFile(GeneralSettings.LogoFilePath);
                    }
                    else
                    {
                        logoImage = Properties.Resources.Splash_screen_460;

                        GeneralSettings.LogoFromFile = false;//reset to default - crude fault management
                        GeneralSettings.Save(false, false);
                    }
                }
                else
                {
                    logoImage = Properties.Resources.Splash_screen_460;
                }
                return logoImage;
            }
            catch (Exception)
            {
                GeneralSettings.LogoFromFile = false;//reset to default - crude fault management
                GeneralSettings.Save(false, false);

                return Properties.Resources.Splash_screen_460;
            }
        }

        public static string GetSourcePath()
        {
            // This tests only that the file exists, not that it holds a valid image, so it can
            // show a path that GetImage still rejects.
            if (File.Exists(GeneralSettings.LogoFilePath))
            {
                return GeneralSettings.LogoFilePath;
            }
            return Language.Translate("Set Source Image File");
        }
    }
}
