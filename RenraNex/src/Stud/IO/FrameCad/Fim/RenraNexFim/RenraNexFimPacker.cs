/*
 * Converts an XML document to and from a binary container. Pack saves the XML, gzips it and
 * encrypts it with AES under a fresh random IV, then writes a 4-byte header, the 16-byte IV and
 * the ciphertext. Unpack checks the header, reads back the IV and ciphertext in that layout, then
 * decrypts, gunzips and loads the XML. Header bytes, key, layout and cipher settings must match on
 * both sides, so a change to one method must be mirrored in the other.
 */
using RenraNex.Stud.IO.FrameCad.Fim.Abstractions;
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace RenraNex.Stud.IO.FrameCad.Fim.RenraNexFim;

public class RenraNexFimPacker : IFimPacker, IFimUnpacker
{
  public MemoryStream Pack(XmlDocument xmlDoc)
  {
    MemoryStream xmlStream = new MemoryStream();
    // Save leaves the stream positioned at its end, and Compress rewinds it before reading.
    xmlDoc.Save(xmlStream);

    byte[] compressedBytes = Compress(xmlStream);
    byte[] header = [0xFC, 0xAD, 0x01, 0x09]; // File type and version header

    byte[] key = [0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00];

    using var aes = System.Security.Cryptography.Aes.Create();
    aes.KeySize = 128;
    aes.Key = key;
    aes.GenerateIV();           // new random IV per pack
    byte[] iv = aes.IV;         // 16 bytes, IV.Length == aes.BlockSize / 8

    // Encrypt compressed data:
    byte[] encryptedBytes;
    using (var encryptedStream = new MemoryStream())
    {
      using (var cryptoStream = new CryptoStream(encryptedStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
      {
        using (var writer = new BinaryWriter(cryptoStream))
        {
          writer.Write(compressedBytes, 0, compressedBytes.Length);
        }
      }
      // Disposing the writer also disposes the CryptoStream, which writes the final padded block
      // and closes encryptedStream. ToArray still works on a closed MemoryStream, so the read must
      // come after that disposal.
      encryptedBytes = encryptedStream.ToArray();
    }

    // Now write header + raw IV + ciphertext
    MemoryStream fimStream = new MemoryStream();
    fimStream.Write(header, 0, header.Length);
    fimStream.Write(iv, 0, iv.Length);
    fimStream.Write(encryptedBytes, 0, encryptedBytes.Length);
    // Rewound so callers can read the container from its first byte.
    fimStream.Position = 0;

    return fimStream;
  }

  public XmlDocument Unpack(Stream fimStream)
  {
    if (fimStream == null) throw new ArgumentNullException(nameof(fimStream));
    if (!fimStream.CanRead) throw new ArgumentException("Stream must be readable.", nameof(fimStream));

    using var reader = new BinaryReader(fimStream, Encoding.UTF8, leaveOpen: true);

    // 1) read and validate header (exact 4 bytes: 0xFC,0xAD,0x01,0x09)
    const int expectedHeaderLength = 4;
    // ReadBytes returns fewer bytes at end of stream instead of throwing, so the length checks are
    // what catch truncated input.
    var headerBytes = reader.ReadBytes(expectedHeaderLength);
    if (headerBytes.Length != expectedHeaderLength || !headerBytes.AsSpan().SequenceEqual(new byte[] { 0xFC, 0xAD, 0x01, 0x09 }))
    {
      throw new InvalidDataException("Not a valid .fim file (unexpected header).");
    }

    // 2) read IV = 16 raw bytes
    const int expectedIvLength = 16;
    var iv = reader.ReadBytes(expectedIvLength);
    if (iv.Length != expectedIvLength) throw new InvalidDataException("Invalid .fim file (missing or truncated IV).");

    // 3) read the remaining bytes as ciphertext
    var cipherBytes = reader.ReadBytes((int)(fimStream.Length - fimStream.Position));
    // Working out the remaining size uses Length and Position, so the input stream must be
    // seekable.
    if (cipherBytes.Length == 0) throw new InvalidDataException("Invalid .fim file (no ciphertext).");

    // 4) key (same as packer)
    var key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    // 5) decrypt + decompress
    byte[] decompressed;
    {
      using var aes = Aes.Create();
      aes.KeySize = 128;
      aes.Key = key;
      aes.IV = iv;
      // CBC with PKCS7 padding matches the Aes defaults that Pack relies on. A wrong key or
      // damaged ciphertext usually surfaces as a CryptographicException during CopyTo.
      aes.Mode = CipherMode.CBC;
      aes.Padding = PaddingMode.PKCS7;

      using var cipherStream = new MemoryStream(cipherBytes);
      using var cryptoStream = new CryptoStream(cipherStream, aes.CreateDecryptor(), CryptoStreamMode.Read);
      using var resultStream = new MemoryStream();

      cryptoStream.CopyTo(resultStream);
      // Rewound so the gzip reader starts at the first decrypted byte.
      resultStream.Position = 0;

      decompressed = Decompress(resultStream);
    }

    // 6) load XML
    XmlDocument doc = new XmlDocument();
    using (var ms = new MemoryStream(decompressed))
    {
      ms.Position = 0;
      doc.Load(ms);
    }

    return doc;
  }

  private static byte[] Decompress(Stream inputStream)
  {
    // leaveOpen leaves disposal of the decrypted stream to the caller's using.
    using var zipStream = new GZipStream(inputStream, CompressionMode.Decompress, leaveOpen: true);
    using var outputStream = new MemoryStream();
    zipStream.CopyTo(outputStream);
    return outputStream.ToArray();
  }

  private static byte[] Compress(MemoryStream inputStream)
  {
    inputStream.Seek(0, SeekOrigin.Begin);

    var outputStream = new MemoryStream();

    // Create a GZip stream that writes to the outputStream
    var zipStream = new GZipStream(outputStream, CompressionMode.Compress, leaveOpen: true);

    // Copy the data from the inputStream to the GZip stream
    inputStream.CopyTo(zipStream);
    // Closing, not just flushing, writes the gzip trailer. leaveOpen keeps outputStream usable for
    // ToArray afterwards.
    zipStream.Close(); // Ensure all data is flushed to the outputStream

    // Return the compressed data as a byte array
    outputStream.Seek(0, SeekOrigin.Begin);

    return outputStream.ToArray();
  }
}
