using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Etier.IconHelper
{	
	public class IconReader
	{
		#region Enum
		public enum FolderType : int
		{
			Open=0,
			Closed=1
		}

		public enum IconSize : int
		{
			Large=0,
			Small=1
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// The name does not need to exist, because SHGFI_USEFILEATTRIBUTES makes the shell choose
		/// the icon from the name and the normal file attribute alone.
		/// </summary>
		public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
		{
			Shell32.SHFILEINFO shfi=new Shell32.SHFILEINFO();
			uint flags=Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

			if(linkOverlay)
				flags+= Shell32.SHGFI_LINKOVERLAY ;			

			/// Check the size specified for return.
			if(IconSize.Small==size)
				flags+= Shell32.SHGFI_SMALLICON ;						
			else
				flags+= Shell32.SHGFI_LARGEICON ;

			Shell32.SHGetFileInfo(	name,
				Shell32.FILE_ATTRIBUTE_NORMAL,
				ref shfi,
				(uint)Marshal.SizeOf(shfi),	flags );

			// Copy (clone) the returned icon to a new object, thus allowing us to call
			// DestroyIcon immediately
			Icon icon=(Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
			User32.DestroyIcon( shfi.hIcon );		// Cleanup
			return icon;
		}



		/// <summary>
		/// Used to access system folder icons.
		/// </summary>
		/// <param name="size">Specify large or small icons.</param>
		/// <param name="folderType">Specify open or closed FolderType.</param>
		/// <returns>System.Drawing.Icon</returns>
		public static Icon GetFolderIcon(IconSize size, FolderType folderType)
		{
			uint flags=Shell32.SHGFI_ICON | Shell32.SHGFI_USEFILEATTRIBUTES;

			if(FolderType.Open==folderType)
			{
				flags+=Shell32.SHGFI_OPENICON ;
			}
				
			if(IconSize.Small==size)
			{
				flags+= Shell32.SHGFI_SMALLICON ;						
			}
			else
			{
				flags+= Shell32.SHGFI_LARGEICON ;
			}
			
			// Get the folder icon
			Shell32.SHFILEINFO shfi =new Shell32.SHFILEINFO();

            // A null path together with the directory attribute and USEFILEATTRIBUTES gives the
            // generic folder icon.
            Shell32.SHGetFileInfo(null, Shell32.FILE_ATTRIBUTE_DIRECTORY, ref shfi, (uint)Marshal.SizeOf(shfi), flags);

			// Now clone the icon, so that it can be successfully stored in an ImageList
			Icon icon=(Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();

			User32.DestroyIcon( shfi.hIcon );	// Cleanup

			return icon;
		}
		#endregion
	}
}
