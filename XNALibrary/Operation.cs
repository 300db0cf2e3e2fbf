namespace XNALibrary
{
    /// <summary>
    /// The fundamental operation to perform on the data to be persisted.
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// Loads existing persisted data.
        /// </summary>
        Load,

        /// <summary>
        /// Saves data to persisted storage.
        /// </summary>
        Save
    };
}
