namespace beeFix
{
    using System.IO;

    /// <summary>
    /// Files embedded in the exe.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The fresh network licence file that "Fix licence" writes back (Resources\CbNet.lic).
        /// </summary>
        public static byte[] CbNet
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("beeFix.Resources.CbNet.lic"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }
    }
}
