namespace TellaLin.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TellaLin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Besen
        {
            get
            {
                object obj = ResourceManager.GetObject("Besen", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap clipboard59x35
        {
            get
            {
                object obj = ResourceManager.GetObject("clipboard59x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap colorschema_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("colorschema_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap copy_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("copy_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap copy2input35x70
        {
            get
            {
                object obj = ResourceManager.GetObject("copy2input35x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CopyColorClipboard
        {
            get
            {
                object obj = ResourceManager.GetObject("CopyColorClipboard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap copyintoclipboard35x70
        {
            get
            {
                object obj = ResourceManager.GetObject("copyintoclipboard35x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap export_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("export_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap format_25x25
        {
            get
            {
                object obj = ResourceManager.GetObject("format_25x25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap format_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("format_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap format_45x45
        {
            get
            {
                object obj = ResourceManager.GetObject("format_45x45", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap format_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("format_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap import_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("import_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap liveformat_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("liveformat_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap livepreview_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("livepreview_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap manage_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("manage_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap managetrans_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("managetrans_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap profile1_23x40
        {
            get
            {
                object obj = ResourceManager.GetObject("profile1_23x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap profile2_23x40
        {
            get
            {
                object obj = ResourceManager.GetObject("profile2_23x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap profile3_23x40
        {
            get
            {
                object obj = ResourceManager.GetObject("profile3_23x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap profile4_23x40
        {
            get
            {
                object obj = ResourceManager.GetObject("profile4_23x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap profile5_23x40
        {
            get
            {
                object obj = ResourceManager.GetObject("profile5_23x40", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap reset_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("reset_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap reset_35x351
        {
            get
            {
                object obj = ResourceManager.GetObject("reset_35x351", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap resettrans_2_25x25
        {
            get
            {
                object obj = ResourceManager.GetObject("resettrans_2_25x25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap resettrans_25x25
        {
            get
            {
                object obj = ResourceManager.GetObject("resettrans_25x25", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap resettrans_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("resettrans_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap save_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("save_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap savetrans_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("savetrans_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap settings_45x45
        {
            get
            {
                object obj = ResourceManager.GetObject("settings_45x45", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap settings_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("settings_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SQL20
        {
            get
            {
                object obj = ResourceManager.GetObject("SQL20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SQL35c
        {
            get
            {
                object obj = ResourceManager.GetObject("SQL35c", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap VelvoTec_logo
        {
            get
            {
                object obj = ResourceManager.GetObject("VelvoTec_logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap VelvoTecTaskbar16
        {
            get
            {
                object obj = ResourceManager.GetObject("VelvoTecTaskbar16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap VelvoTecTaskbar24
        {
            get
            {
                object obj = ResourceManager.GetObject("VelvoTecTaskbar24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap star
        {
            get
            {
                object obj = ResourceManager.GetObject("star", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap star_bmp
        {
            get
            {
                object obj = ResourceManager.GetObject("star_bmp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap text_35x35
        {
            get
            {
                object obj = ResourceManager.GetObject("text_35x35", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap undo_45x45
        {
            get
            {
                object obj = ResourceManager.GetObject("undo_45x45", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap undo_70x70
        {
            get
            {
                object obj = ResourceManager.GetObject("undo_70x70", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
