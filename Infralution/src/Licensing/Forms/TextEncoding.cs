namespace Infralution.Licensing.Forms
{
    /// <summary>
    /// The type of encoding to use for a license 
    /// </summary>
    internal enum TextEncoding
    {
        /// <summary>
        /// Hexadecimal encoding
        /// </summary>
        Hex,
        /// <summary>
        /// RFC 3548 compliant base32 encoding
        /// </summary>
        Base32,
    }
}
