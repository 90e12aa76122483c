/*
 * Declares COM interfaces for the Windows shell's folder automation objects, which
 * PluginLoader.ExtractZip uses to open a .zip as a folder and copy its items out. Shell.NameSpace
 * turns a path into a Folder, Folder.Items lists that folder's contents, and Folder.CopyHere
 * copies an item into it. The Guid attributes give each interface's COM identity and the DispId
 * attributes give each member's slot, so both must stay as they are for calls to reach the right
 * methods.
 */
namespace Shell32
{
    /// <summary>
    /// TypeIdentifier together with ComImport marks these as local equivalents of the shell's
    /// interface types, matched by Guid rather than by the assembly that defines them.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("286E6F1B-7113-4355-9562-96B7E9D64C54")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface Shell
    {
        /// <summary>
        /// vDir is marshalled as a VARIANT, so a plain string path works here; ExtractZip passes
        /// both a folder path and a .zip file path.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743810)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        Shell32.Folder NameSpace([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vDir);
    }
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("BBCBDE60-C3FF-11CE-8350-444553540000")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [global::System.Reflection.DefaultMemberAttribute("Title")]
    public interface Folder
    {
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743812)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        Shell32.FolderItems Items();

        /// <summary>
        /// vItem takes an element from Items() and vOptions takes a flags VARIANT; ExtractZip
        /// passes the int 20 and polls afterwards, treating the copy as possibly unfinished when
        /// this call returns.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610743816)]
        void CopyHere([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vItem, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OptionalAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object vOptions);
    }
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("744129E0-CBE5-11CE-8350-444553540000")]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface FolderItems : System.Collections.IEnumerable
    {
        /// <summary>
        /// The custom marshaler wraps the COM enumerator in a .NET IEnumerator, which lets
        /// ExtractZip use foreach and Cast&lt;object&gt;().Count() on the result of Items().
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomM" +
            "arshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new global::System.Collections.IEnumerator GetEnumerator();
    }
}
