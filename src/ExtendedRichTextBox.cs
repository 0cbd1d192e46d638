/*
 * A RichTextBox that switches to the RICHEDIT50W window class when msftedit.dll can be loaded, and
 * otherwise keeps the base class.
 */
using System;
using System.Windows.Forms;
using FastColoredTextBoxNS;

namespace ModelBuilder
{
    public class ExtendedRichTextBox : RichTextBox
     {
         //Constants' definitions
         const String DLLEDITTURBO = "msftedit.dll";
         const String VERSIONEDITTURBO = "RICHEDIT50W";

         //Static imported functions
         [System.Runtime.InteropServices.DllImport("kernel32.dll"
             , CharSet = System.Runtime.InteropServices.CharSet.Auto)]
         static extern IntPtr LoadLibrary(string lpFileName);

         /// <summary>
         /// Read when the window handle is created. Each read calls LoadLibrary again, which only
         /// raises the library's reference count once it is loaded.
         /// </summary>
         protected override CreateParams CreateParams
         {
             get
             {
                 CreateParams content = base.CreateParams;

                 if (LoadLibrary(DLLEDITTURBO) != IntPtr.Zero)
                     content.ClassName = VERSIONEDITTURBO;

                 return content;
             }
         }
     }

}
