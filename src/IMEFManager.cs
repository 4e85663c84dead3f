namespace GisCore
{
    /// <summary>
    /// Represents an interface to satisfy MEF imports.
    /// </summary>
    public interface IMEFManager
    {
        /// <summary>
        /// Satisfy imports once for the specified part that already exists in the MEFManager that are loaded from external files.
        /// </summary>
        /// <param name="attributedPart"></param>
        void SatisfyImportOnce(object attributedPart);

        /// <summary>
        /// Dispose the inner container which is associated with the instance to release all resources.
        /// </summary>
        void Dispose();

        /// <summary>
        /// CompositionContainer.GetExportedValue
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        T GetExportedValue<T>();
    }
}
