/*
 * Shows the login name of the current process user in the pane's "User" text element. Once a name
 * is available it hides the "image" bitmap and moves the pane 50 units left to re-center the name.
 * A helper reads a per-user PictureSource value from the local machine registry.
 */
using System;
using System.Xml;
using System.Drawing;
using CommonUIManaged;
using CommonUIManaged.UIObjects;
using Microsoft.DirectX.Direct3D;
using Microsoft.Win32;
using Bitmap = CommonUIManaged.UIObjects.Bitmap;

namespace VelmeNix.Panes
{
    public class CurrentUserPane : CommonUIManaged.UIObjects.Pane 
    {
        readonly static String RegistryParentPath =
            "SoftWare\\Microsoft\\Windows\\CurrentVersion\\Hints";
        public CurrentUserPane(UIObject parent, XmlNode node, int iAssembly)
            :
            base(parent, node, iAssembly)
        {

        }
        Text mUser;
        Bitmap mIcon;

        public override void Loaded()
        {
            base.Loaded();
            mIcon = this["image"] as Bitmap;
            mUser = this["User"] as Text;

            string userName = Environment.UserName;
            if (userName != null)
            {
                if (mUser != null)
                {
                    mUser.Name = userName;
                }
                // we can't get the user Icon image file.
                // so we will hide icon.
                // and center pictureUser.Name.
                mIcon.Visible = false;
                // OriginalRect is copied, shifted and assigned back, because Rectangle is a value
                // type and offsetting the returned copy alone would not move the pane.
                Rectangle rect = this.OriginalRect;
                rect.Offset(-50,0);
                this.OriginalRect = rect;
            }
        }

        /// <summary>
        /// Opens the subkey named after the user under the hints path. Returns an empty string when
        /// the key is missing, and null when the value is absent or not a string.
        /// </summary>
        private string GetUserIconPath(string username)
        {
            string PictureSource = "";
            string registryPath = RegistryParentPath + "\\" + username;

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(registryPath);
            if (rk != null)
            {
                PictureSource = rk.GetValue("PictureSource") as string;
            }
            return PictureSource;
        }
    }
}
