namespace PoINT.Common.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PoINT.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap bgCornerLB {
            get {
                object obj = ResourceManager.GetObject("bgCornerLB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bgCornerLT {
            get {
                object obj = ResourceManager.GetObject("bgCornerLT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bgCornerRB {
            get {
                object obj = ResourceManager.GetObject("bgCornerRB", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap bgCornerRT {
            get {
                object obj = ResourceManager.GetObject("bgCornerRT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap RedSlice {
            get {
                object obj = ResourceManager.GetObject("RedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ShadowLeft {
            get {
                object obj = ResourceManager.GetObject("ShadowLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ShadowRight {
            get {
                object obj = ResourceManager.GetObject("ShadowRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildBottomLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewChildBottomLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildBottomRight {
            get {
                object obj = ResourceManager.GetObject("SideViewChildBottomRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildBottomSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewChildBottomSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildUnselectedLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewChildUnselectedLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildUnselectedRight {
            get {
                object obj = ResourceManager.GetObject("SideViewChildUnselectedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewChildUnselectedSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewChildUnselectedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewDownActive {
            get {
                object obj = ResourceManager.GetObject("SideViewDownActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewDownInactive {
            get {
                object obj = ResourceManager.GetObject("SideViewDownInactive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewDownPressed {
            get {
                object obj = ResourceManager.GetObject("SideViewDownPressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedExpandedLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedExpandedLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedExpandedRight {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedExpandedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedExpandedSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedExpandedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedRight {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentSelectedSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewParentSelectedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedExpandedLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedExpandedLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedExpandedRight {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedExpandedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedExpandedSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedExpandedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedLeft {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedRight {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewParentUnselectedSlice {
            get {
                object obj = ResourceManager.GetObject("SideViewParentUnselectedSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewUpActive {
            get {
                object obj = ResourceManager.GetObject("SideViewUpActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SideViewUpPressed {
            get {
                object obj = ResourceManager.GetObject("SideViewUpPressed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap YellowSlice {
            get {
                object obj = ResourceManager.GetObject("YellowSlice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
