/*
 * Exposes the assembly's embedded resources as strongly typed static properties, some as bitmaps
 * and some as raw byte arrays. Every property goes through the same path: it fetches the shared
 * ResourceManager, which is created on first use, and passes it a fixed resource key together with
 * the shared culture override. It then casts the returned object to the declared type. The manager
 * and culture are static, so one culture setting affects every lookup in the process, and no call
 * order is required because the manager builds itself on demand.
 */
namespace ImageResources
{
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    
    
    /// <summary>
    /// DebuggerNonUserCode makes the debugger step over these accessors, so stepping into a
    /// property call does not stop inside the lookup code.
    /// </summary>
    [DebuggerNonUserCodeAttribute()]
    internal class ImageResources2
    {
        
        /// <summary>
        /// Holds the single manager shared by every property; it stays null until the
        /// ResourceManager getter first runs.
        /// </summary>
        private static ResourceManager resourceManager;

        /// <summary>
        /// When null, lookups use the thread's current UI culture. When set, every property
        /// resolves its resource for that culture, falling back through parent cultures to the
        /// neutral resources.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// All members are static, so callers read the properties directly on the type rather than
        /// through an instance.
        /// </summary>
        internal ImageResources2()
        {
        }

        /// <summary>
        /// EditorBrowsable Advanced hides this property from code completion under default editor
        /// settings while leaving it usable.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Reference comparison tests for null without invoking any equality override, so
                // the manager is built only on the first call.
                if (object.ReferenceEquals(resourceManager, null))
                {
                    // The base name has to match the manifest name of the embedded resources in
                    // this assembly; if nothing matches, GetObject throws
                    // MissingManifestResourceException on lookup rather than returning null.
                    ResourceManager temp = new ResourceManager("ImageResources.ImageResources2"
                            , typeof(ImageResources2).Assembly);
                    // Assigning the field only after construction finishes means a failing
                    // constructor leaves the field null, so the next call tries again.
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }
        
        /// <summary>
        /// Changing this value affects all later lookups through every property in the class, not
        /// only those made by the caller that set it.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Assigning null restores the default, which is lookup by the current UI culture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The byte-array properties return the stored bytes unchanged; callers interpret or write
        /// them out themselves.
        /// </summary>
        internal static byte[] AnimatedGIFDLL
        {
            get
            {
                // GetObject returns null when the key is absent from both the chosen culture and
                // the neutral resources. The cast below then passes the null through to the
                // caller.
                object obj = ResourceManager.GetObject("AnimatedGIFDLL"
                        , resourceCulture);
                // If the stored resource is not a byte array, this cast throws
                // InvalidCastException instead of returning null.
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        /// The bitmap properties cast to Bitmap in the same way: a missing key yields null, and a
        /// resource of another type throws InvalidCastException.
        /// </summary>
        internal static Bitmap asterisk_information
        {
            get
            {
                object obj = ResourceManager.GetObject("asterisk_information"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The button frame properties map readable names onto short resource keys. For example,
        /// Button1PressedFrame1 reads "but1p_1": the digit after "but" is the button, p or u
        /// selects the pressed or unpressed set, and the suffix is the frame number from 1 to 4.
        /// </summary>
        internal static Bitmap Button1PressedFrame1
        {
            get
            {
                // The key string, not the property name, decides which resource is read. Renaming
                // the property is harmless, but changing this literal must match a key in the
                // resource file.
                object obj = ResourceManager.GetObject("but1p_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1PressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but1p_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1PressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but1p_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1PressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but1p_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The unpressed frames for button 1 use the u keys "but1u_1" to "but1u_4", parallel to the
        /// pressed set above.
        /// </summary>
        internal static Bitmap Button1UnpressedFrame1
        {
            get
            {
                object obj = ResourceManager.GetObject("but1u_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1UnpressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but1u_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1UnpressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but1u_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button1UnpressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but1u_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Button 2 repeats the same eight-frame layout with keys starting "but2", four pressed and
        /// four unpressed.
        /// </summary>
        internal static Bitmap Button2PressedFrame1
        {
            get
            {
                object obj = ResourceManager.GetObject("but2p_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2PressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but2p_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2PressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but2p_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2PressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but2p_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// These are the unpressed frames for button 2, keys "but2u_1" to "but2u_4".
        /// </summary>
        internal static Bitmap Button2UnpressedFrame1
        {
            get
            {
                object obj = ResourceManager.GetObject("but2u_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2UnpressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but2u_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2UnpressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but2u_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button2UnpressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but2u_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// Button 3 completes the set with keys starting "but3", so the class exposes 24 button
        /// frames in all.
        /// </summary>
        internal static Bitmap Button3PressedFrame1
        {
            get
            {
                object obj = ResourceManager.GetObject("but3p_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3PressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but3p_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3PressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but3p_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3PressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but3p_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// These are the unpressed frames for button 3, keys "but3u_1" to "but3u_4".
        /// </summary>
        internal static Bitmap Button3UnpressedFrame1
        {
            get
            {
                object obj = ResourceManager.GetObject("but3u_1"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3UnpressedFrame2
        {
            get
            {
                object obj = ResourceManager.GetObject("but3u_2"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3UnpressedFrame3
        {
            get
            {
                object obj = ResourceManager.GetObject("but3u_3"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap Button3UnpressedFrame4
        {
            get
            {
                object obj = ResourceManager.GetObject("but3u_4"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// From here on, each property's name matches its resource key exactly, unlike the button
        /// frames above.
        /// </summary>
        internal static Bitmap error_hand
        {
            get
            {
                object obj = ResourceManager.GetObject("error_hand"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap exclamation
        {
            get
            {
                object obj = ResourceManager.GetObject("exclamation"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// KeyIcon is read as a Bitmap, so it follows the same null and cast behaviour as the other
        /// bitmap properties.
        /// </summary>
        internal static Bitmap KeyIcon
        {
            get
            {
                object obj = ResourceManager.GetObject("KeyIcon"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        internal static Bitmap question
        {
            get
            {
                object obj = ResourceManager.GetObject("question"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// This byte-array property and the ones that follow hand back the embedded bytes as
        /// stored. Any extraction to disk or loading is left to the caller.
        /// </summary>
        internal static byte[] SmartCPUUsage
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartCPUUsage"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartFTPCore
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartFTPCore"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        /// The four loading resources are stored as byte arrays rather than bitmaps, so callers
        /// must decode them from the bytes themselves.
        /// </summary>
        internal static byte[] SmartLoadingImg1
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartLoadingImg1"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartLoadingImg2
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartLoadingImg2"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartLoadingImg3
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartLoadingImg3"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartLoadingImg4
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartLoadingImg4"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        /// SmartMemoryBK is the one bitmap among the byte-array entries and is cast to Bitmap, not
        /// byte[].
        /// </summary>
        internal static Bitmap SmartMemoryBK
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartMemoryBK"
                        , resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        /// <summary>
        /// The key keeps the mixed casing of the property name exactly. Resource lookup by default
        /// treats keys case-sensitively, so the literal must match the stored name.
        /// </summary>
        internal static byte[] SmartMouseHooKing
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartMouseHooKing"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartPlayCore
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartPlayCore"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartPrint
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartPrint"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartRemote
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartRemote"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartScreenSaverCoreProcess
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartScreenSaverCoreProcess"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static byte[] SmartSntpCore
        {
            get
            {
                object obj = ResourceManager.GetObject("SmartSntpCore"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        /// This is the last accessor; like the others it performs a fresh manager lookup on every
        /// read instead of keeping its own cached field.
        /// </summary>
        internal static byte[] wzctool
        {
            get
            {
                object obj = ResourceManager.GetObject("wzctool"
                        , resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
