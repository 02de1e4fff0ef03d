/*
 * Packs files, strings, byte arrays, binary-serialized objects and DataSet XML into in-memory zip
 * archives with SharpZipLib, and unpacks them again into bytes, strings, objects, files on disk or
 * name/content pairs. The compress methods compute each entry's CRC, write it, call Finish and
 * then copy the finished MemoryStream out; the decompress methods pull each entry from a
 * ZipInputStream in 4096-byte chunks. CompressBytes and DecompressBytes are the single-entry pair
 * beneath the string, object and DataSet helpers. CompressDataSetsXml and DecompressDataSetsXml
 * share a length-prefixed text layout, and ZipFileCreator builds an archive on a caller's stream
 * across several calls.
 */
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using System.IO;
using System.Collections.Generic;
using LANRITOR.Common.ZipUtils;
 
namespace LANRITOR.Common.CompressionLibrary
{
    public sealed class CompressionHelper
    {
        /// <summary>
        /// Shared, mutable, process-wide setting read only by CompressBytes, so it also governs
        /// CompressString, SerializeAndCompress and CompressDataSetsXml; CompressFiles and
        /// ZipFileCreator set level 9 themselves and ignore it.
        /// </summary>
        public static int CompressionLevel = 9;

        /// <summary>
        /// Builds one archive in memory with one entry per path, each named by file name only, so
        /// two paths ending in the same name give two entries with the same name.
        /// </summary>
        public static byte[] CompressFiles(string[] filePaths)
        {
            // Null or empty input gives null rather than an empty archive, so callers must check
            // for null.
            if ( filePaths == null || filePaths.Length == 0 )
            {
                return null;
            }

            using (MemoryStream outputStream = new MemoryStream())
            using (ZipOutputStream out_Stream = new ZipOutputStream(outputStream))
            {
                Crc32 crc = new Crc32();
                // The level is fixed here, so changing CompressionLevel has no effect on this
                // method.
                out_Stream.SetLevel(9);

                foreach ( string filePath in filePaths )
                {
                    // Each file is read whole into memory before its entry is written, so memory
                    // use grows with the largest file.
                    using ( FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read) )
                    using ( BinaryReader reader = new BinaryReader(stream) )
                    {   
                        byte[] inputData = new byte[stream.Length];
                        stream.Read(inputData, 0, inputData.Length);                   
                        ZipEntry entry = new ZipEntry(Path.GetFileName(filePath));
                        entry.DateTime = System.DateTime.Now;
                        entry.Size = inputData.Length;

                        // The one Crc32 instance is reused for every file, so it is reset before
                        // each update; without the reset the CRC would cover all earlier files
                        // too.
                        crc.Reset();
                        crc.Update(inputData);
                        entry.Crc = crc.Value;

                        out_Stream.PutNextEntry(entry);
                        out_Stream.Write(inputData, 0, inputData.Length);
                    }
                }              

                // Finish writes the archive's central directory into outputStream; copying before
                // it would give a truncated archive.
                out_Stream.Finish();

                // The bytes are copied out after Finish and before the zip stream is closed, while
                // outputStream is still open.
                byte[] compressedData = new byte[outputStream.Length];
                outputStream.Seek(0, SeekOrigin.Begin);
                outputStream.Read(compressedData, 0, compressedData.Length);
                
                out_Stream.Close();
     
                return compressedData;
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and stores it as one entry; DecompressString or
        /// DecompressBytesToUTF8String turn it back into the same string.
        /// </summary>
        public static byte[] CompressString(string input)
        {
            return CompressBytes(System.Text.Encoding.UTF8.GetBytes(input));
        }

        /// <summary>
        /// Wraps the input in a single-entry archive at CompressionLevel; DecompressBytes reads
        /// back the first entry, so the two form a matched pair.
        /// </summary>
        public static byte[] CompressBytes(byte[] input)
        {
            using ( MemoryStream outputStream = new MemoryStream() )
            using ( ZipOutputStream out_Stream = new ZipOutputStream(outputStream) )
            {
                Crc32 crc = new Crc32();
                out_Stream.SetLevel(CompressionLevel);

                // The entry name is a fixed constant and carries no meaning; readers in this class
                // take the first entry whatever its name.
                ZipEntry entry = new ZipEntry("sharziptemp");
                entry.DateTime = System.DateTime.Now;
                entry.Size = input.Length;

                crc.Reset();
                crc.Update(input);
                entry.Crc = crc.Value;

                out_Stream.PutNextEntry(entry);
                out_Stream.Write(input, 0, input.Length);

                // Finish before copying, for the same reason as in CompressFiles.
                out_Stream.Finish();

                byte[] compressedData = new byte[outputStream.Length];
                outputStream.Seek(0, SeekOrigin.Begin);
                outputStream.Read(compressedData, 0, compressedData.Length);
                
                out_Stream.Close();  

                return compressedData;
            }
        }

        /// <summary>
        /// BinaryFormatter output, then CompressBytes; the object graph must be serializable, and
        /// DecompressAndDeserialize is the matching reader.
        /// </summary>
        public static byte[] SerializeAndCompress(object obj)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFmt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            binFmt.Serialize(memStream, obj);
            byte[] compressedData = CompressBytes(memStream.ToArray());
            memStream.Dispose();
            return compressedData;
        }

        /// <summary>
        /// Same BinaryFormatter serialization as SerializeAndCompress but left uncompressed; pairs
        /// with Deserialize.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFmt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream memStream = new System.IO.MemoryStream();
            binFmt.Serialize(memStream, obj);
            byte[] outObj = memStream.ToArray();
            memStream.Dispose();
            return outObj;
        }

        /// <summary>
        /// Reads one object with BinaryFormatter from the whole array; the caller casts the result
        /// to the expected type.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {

            System.IO.MemoryStream memStream = new System.IO.MemoryStream(bytes);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFmt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            object obj = binFmt.Deserialize(memStream);
            memStream.Dispose();

            return obj;

        }

        /// <summary>
        /// Reverses SerializeAndCompress: DecompressBytes takes the first entry's bytes, then
        /// BinaryFormatter rebuilds the object from them.
        /// </summary>
        public static object DecompressAndDeserialize(byte[] bytes)
        {
            System.IO.MemoryStream memStream = new System.IO.MemoryStream(DecompressBytes(bytes));
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binFmt = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            object obj = binFmt.Deserialize(memStream);
            memStream.Dispose();

            return obj;
        }

        /// <summary>
        /// Extracts every entry under folderPath, replacing files of the same name, and stamps each
        /// file's last-write time from its entry.
        /// </summary>
        public static void DecompressFilesWithDates(byte[] input, string folderPath)
        {   
            // Validation runs over the whole archive before any folder or file is created, so an
            // archive it rejects leaves the disk untouched.
            ZipEntryValidator.ValidateZipEntries(input, folderPath, string.Empty);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            using ( MemoryStream inputStream = new MemoryStream(input) )
            using ( ZipInputStream ins = new ZipInputStream(inputStream) )
            {
                ZipEntry entry = null;
                // GetNextEntry returns null after the last entry, which ends the loop.
                while ( (entry = ins.GetNextEntry()) != null )
                {
                    using ( MemoryStream memoryStream = new MemoryStream() )
                    {   
                        byte[] buffer = new byte[4096];  
                        // Read returns 0 at the end of the current entry's data, so this loop
                        // gathers exactly one entry's bytes into memoryStream.
                        while ( true )
                        {
                            int bytesRead = ins.Read(buffer, 0, buffer.Length);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            memoryStream.Write(buffer, 0, bytesRead);
                        }

                        // Entry names may contain subfolders, so the parent folder of the combined
                        // path is created if missing.
                        string outputFilePath = System.IO.Path.Combine(folderPath, entry.Name);
                        if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
                        }
                        // The old file is deleted first because the writer opens with
                        // FileMode.CreateNew, which fails if the file exists.
                        if (File.Exists(outputFilePath))
                        {
                            File.Delete(outputFilePath);
                        }

                        using ( BinaryReader reader = new BinaryReader(memoryStream) )
                        using ( FileStream stream = new FileStream(outputFilePath, FileMode.CreateNew, FileAccess.Write) )
                        using ( BinaryWriter writer = new BinaryWriter(stream) )
                        {
                            byte[] data = new byte[memoryStream.Length];
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            reader.Read(data, 0, (int)memoryStream.Length);

                            writer.Write(data);
                        }

                        // Seconds are dropped from the entry time: an entry stamped 10:15:42 gives
                        // a last-write time of 10:15:00.
                        File.SetLastWriteTime(outputFilePath, entry.DateTime.Subtract(new System.TimeSpan(0, 0, entry.DateTime.Second)));
                    }
                }
            }
        }

        /// <summary>
        /// Same extraction as the folder overload but writes nothing to disk: each entry becomes a
        /// metadata/content pair, in archive order, and no validation runs.
        /// </summary>
        public static List<KeyValuePair<FileMetaDTO, FileDTO>> DecompressFilesWithDates(byte[] input)
        {
            List<KeyValuePair<FileMetaDTO, FileDTO>> returnList = new List<KeyValuePair<FileMetaDTO, FileDTO>>();    
            using ( MemoryStream inputStream = new MemoryStream(input) )
            using ( ZipInputStream ins = new ZipInputStream(inputStream) )
            {
                ZipEntry entry = null;
                while ( (entry = ins.GetNextEntry()) != null )
                {
                    using ( MemoryStream memoryStream = new MemoryStream() )
                    {
                        byte[] buffer = new byte[4096];  
                        while ( true )
                        {
                            int bytesRead = ins.Read(buffer, 0, buffer.Length);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            memoryStream.Write(buffer, 0, bytesRead);
                        }

                        FileDTO file = new FileDTO();
                        file.Binary = memoryStream.ToArray();
                        FileMetaDTO meta = new FileMetaDTO();
                        meta.Name = entry.Name;
                        // Stored as DateTime.ToBinary with seconds removed, so DateTime.FromBinary
                        // on it gives back the minute-rounded entry time.
                        meta.DateModified = entry.DateTime.Subtract(new System.TimeSpan(0, 0, entry.DateTime.Second)).ToBinary();

                        KeyValuePair<FileMetaDTO, FileDTO> fileInfo = new KeyValuePair< FileMetaDTO,FileDTO >(meta, file);

                        returnList.Add(fileInfo);
                    }
                }
                return returnList;
            }
        }

        /// <summary>
        /// Same extraction as DecompressFilesWithDates but leaves each file's last-write time as
        /// set by the write itself.
        /// </summary>
        public static void DecompressFiles(byte[] input, string folderPath)
        {
            ZipEntryValidator.ValidateZipEntries(input, folderPath, string.Empty);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            using ( MemoryStream inputStream = new MemoryStream(input) )
            using ( ZipInputStream ins = new ZipInputStream(inputStream) )
            {
                ZipEntry entry = null;
                while ( (entry = ins.GetNextEntry()) != null )
                {
                    using ( MemoryStream memoryStream = new MemoryStream() )
                    {   
                        byte[] buffer = new byte[4096];  
                        while ( true )
                        {
                            int bytesRead = ins.Read(buffer, 0, buffer.Length);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            memoryStream.Write(buffer, 0, bytesRead);
                        }

                        string outputFilePath = System.IO.Path.Combine(folderPath, entry.Name);
                        if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
                        }
                        if (File.Exists(outputFilePath))
                        {
                            File.Delete(outputFilePath);
                        }

                        using ( BinaryReader reader = new BinaryReader(memoryStream) )
                        using ( FileStream stream = new FileStream(outputFilePath, FileMode.CreateNew, FileAccess.Write) )
                        using ( BinaryWriter writer = new BinaryWriter(stream) )
                        {
                            byte[] data = new byte[memoryStream.Length];
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            reader.Read(data, 0, (int)memoryStream.Length);

                            writer.Write(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like DecompressFiles, but directory entries create folders instead of being written as
        /// files, so empty folders in the archive are recreated.
        /// </summary>
        public static void DecompressFilesWithFolders(byte[] input, string folderPath)
        {
            ZipEntryValidator.ValidateZipEntries(input, folderPath, string.Empty);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            using (MemoryStream inputStream = new MemoryStream(input))
            using (ZipInputStream ins = new ZipInputStream(inputStream))
            {
                ZipEntry entry = null;
                while ( (entry = ins.GetNextEntry()) != null )
                {
                    // Directory entries have no data to read, so the loop moves straight to the
                    // next entry.
                    if (entry.IsDirectory)
                    {
                        string inputDirPath = Path.Combine(folderPath, entry.Name);
                        if (!Directory.Exists(inputDirPath))
                        {
                            Directory.CreateDirectory(inputDirPath);
                        }
                        continue;
                    }
                    using ( MemoryStream memoryStream = new MemoryStream() )
                    {
                        byte[] buffer = new byte[4096];
                        while ( true )
                        {
                            int bytesRead = ins.Read(buffer, 0, buffer.Length);
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            memoryStream.Write(buffer, 0, bytesRead);
                        }

                        string outputFilePath = System.IO.Path.Combine(folderPath, entry.Name);
                        if (!Directory.Exists(Path.GetDirectoryName(outputFilePath)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(outputFilePath));
                        }
                        if (File.Exists(outputFilePath))
                        {
                            File.Delete(outputFilePath);
                        }

                        using ( BinaryReader reader = new BinaryReader(memoryStream) )
                        using ( FileStream stream = new FileStream(outputFilePath, FileMode.CreateNew, FileAccess.Write) )
                        using ( BinaryWriter writer = new BinaryWriter(stream) )
                        {
                            byte[] data = new byte[memoryStream.Length];
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            reader.Read(data, 0, (int)memoryStream.Length);

                            writer.Write(data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// UTF-8 text of the first entry; an archive with no entries gives an empty string.
        /// </summary>
        public static string DecompressString(byte[] input)
        {
            return System.Text.Encoding.UTF8.GetString( DecompressBytes(input) );
        }

        /// <summary>
        /// Gives the same result as DecompressString; used by DecompressDataSetsXml.
        /// </summary>
        public static string DecompressBytesToUTF8String(byte[] compressedBytes)
        {
            byte[] data = DecompressBytes(compressedBytes);
            return System.Text.Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Returns the content of the first entry only; any further entries are ignored.
        /// </summary>
        public static byte[] DecompressBytes(byte[] input)
        {
            using ( MemoryStream inputStream = new MemoryStream(input) )
            using ( ZipInputStream ins = new ZipInputStream(inputStream) )
            using ( MemoryStream memoryStream = new MemoryStream() )
            {
                // With no entry, memoryStream stays empty and the method returns a zero-length
                // array instead of null.
                ZipEntry entry = ins.GetNextEntry();
                if (entry != null)
                {
                    byte[] buffer = new byte[4096];  
                    while ( true )
                    {
                        int bytesRead = ins.Read(buffer, 0, buffer.Length);
                        if (bytesRead <= 0)
                        {
                            break;
                        }
                        memoryStream.Write(buffer, 0, bytesRead);
                    }
                }

                // The gathered bytes are copied from the start of memoryStream into an array sized
                // to its length.
                using ( BinaryReader reader = new BinaryReader(memoryStream) )
                {
                    byte[] bytes = new byte[memoryStream.Length];
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    reader.Read(bytes, 0, (int)memoryStream.Length);
                    return bytes;
                }
            }
        }


        /// <summary>
        /// Copies length bytes starting at startIndex; a range that runs past the end of source
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] ExtractSubArray( byte[] source, int startIndex, long length )
        {
            byte[] subArray = new byte[length];
            for (int i = 0; i < length; i++)
            {
                subArray[i] = source[startIndex++];
            }
            return subArray;
          
        }

        /// <summary>
        /// Reads a signed integer of the given width at offsetInBytes in machine byte order, and
        /// advances the offset by that width whatever the width is.
        /// </summary>
        public static long GetPlatformBasedWord(int sizeOfWordInBytes, byte[] bytes, ref int offsetInBytes)
        {   
            byte[] wordInBytes = ExtractSubArray(bytes, offsetInBytes, sizeOfWordInBytes);
            offsetInBytes += sizeOfWordInBytes;

            // Widths 2 and 4 are sign-extended to long; for example the bytes FF FF as a 2-byte
            // word give -1.
            switch (sizeOfWordInBytes)
            {
                case 2:
                    return (System.Convert.ToInt64(System.BitConverter.ToInt16(wordInBytes, 0)));
                case 4:
                    return (System.Convert.ToInt64(System.BitConverter.ToInt32(wordInBytes, 0)));
                case 8:
                    return (System.BitConverter.ToInt64(wordInBytes, 0));

            }
            // Any other width is read as a 4-byte integer, which needs at least four bytes in
            // wordInBytes or BitConverter throws.
            return (System.Convert.ToInt64(System.BitConverter.ToInt32(wordInBytes, 0)));
        }


        /// <summary>
        /// Reads a length table: one byte giving the word width in bits, one word giving the count,
        /// then that many length words.
        /// </summary>
        public static System.Collections.ArrayList GetLengthsFromUncompressedBytes(byte[] uncompressedBytes, ref int currentIndex)
        {   
            System.Collections.ArrayList lengths = new System.Collections.ArrayList();
            // The first byte is a bit width, divided by 8 to get bytes per word: 32 gives 4, 64
            // gives 8.
            int sizeOfWordInBytes = uncompressedBytes[currentIndex++] / System.Convert.ToByte(8);
            long numberOfStrings =  GetPlatformBasedWord(sizeOfWordInBytes, uncompressedBytes, ref currentIndex);


            // The bound is counted from index 0. With width 4 and count 2 it is 2*4+4+1 = 13;
            // after the header currentIndex is 5, and words at 5 and 9 take it to 13, giving two
            // lengths only when reading began at 0.
            while( currentIndex < numberOfStrings * sizeOfWordInBytes + sizeOfWordInBytes + 1 )
            {
                long stringLength = GetPlatformBasedWord(sizeOfWordInBytes, uncompressedBytes, ref currentIndex);
                
                lengths.Add( stringLength );
            }

            return lengths;
        }



        /// <summary>
        /// Reads XML written by SerializeDataSetXml, using XmlSerializer rather than
        /// DataSet.ReadXml.
        /// </summary>
        public static System.Data.DataSet DeSerializeDataSetXml(string dataSetString)
        {            
            System.Xml.Serialization.XmlSerializer xmlSerializer = 
                new System.Xml.Serialization.XmlSerializer(typeof(System.Data.DataSet));

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(dataSetString));

            System.Data.DataSet deSerializedData = 
                (System.Data.DataSet)xmlSerializer.Deserialize(memoryStream);

            memoryStream.Close();

            return deSerializedData;
        }


        /// <summary>
        /// Serializes with XmlSerializer into memory and decodes the bytes as UTF-8;
        /// DeSerializeDataSetXml is the reader for this text.
        /// </summary>
        public static string SerializeDataSetXml(System.Data.DataSet ds)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer = 
                new System.Xml.Serialization.XmlSerializer(typeof(System.Data.DataSet));

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();

            xmlSerializer.Serialize(memoryStream, ds);

            string datasetString = System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());

            memoryStream.Close();

            return datasetString;
        }



        /// <summary>
        /// Joins each DataSet's XML into one string behind a length header, then compresses it with
        /// CompressBytes; DecompressDataSetsXml is the reader.
        /// </summary>
        public static byte[] CompressDataSetsXml(System.Collections.ArrayList DataSets)
        {
            System.Text.StringBuilder dsData = new System.Text.StringBuilder();
            System.Text.StringBuilder dsLengths = new System.Text.StringBuilder();

            foreach (System.Data.DataSet ds in DataSets)
            {
                string xml = SerializeDataSetXml(ds);
                dsData.Append(xml);
                // Lengths are counted in characters, not bytes, which matches the Substring calls
                // used when reading back.
                dsLengths.Append(xml.Length.ToString() + ",");

            }

            // Drops the trailing comma; with no DataSets the builder is empty and nothing is
            // removed.
            if (dsLengths.Length > 0)
            {
                dsLengths.Remove(dsLengths.Length - 1, 1);
            }

            // Prefixes the header's own length and a dash: XML lengths 120 and 95 give "120,95",
            // which becomes "6-120,95" before the XML. An empty list gives "0-".
            dsLengths.Insert(0, dsLengths.Length.ToString() + "-");

            dsLengths.Append(dsData);

            string returnString = dsLengths.ToString();

            byte[] returnBytes = System.Text.Encoding.UTF8.GetBytes(returnString);

            return CompressBytes(returnBytes);
        }


       
        /// <summary>
        /// Reads one DataSet with DataSet.ReadXml from the decompressed UTF-8 text; it expects
        /// plain XML, not the length-headed form made by CompressDataSetsXml.
        /// </summary>
        public static System.Data.DataSet DecompressDataSetXml(byte[] dsBytes)
        {
            byte[] deCompressedBytes = DecompressBytes(dsBytes);
            string dataSetString = System.Text.Encoding.UTF8.GetString(deCompressedBytes);
            System.IO.StringReader stringReader = new System.IO.StringReader(dataSetString);

            System.Data.DataSet returnSet = new System.Data.DataSet();

            returnSet.ReadXml(stringReader);  

            return returnSet;
        }


        /// <summary>
        /// Reverses CompressDataSetsXml, returning the DataSets in the order they were written.
        /// </summary>
        public static System.Collections.ArrayList DecompressDataSetsXml(byte[] Bytes)
        {
            System.Collections.ArrayList returnSets = new System.Collections.ArrayList();

            string uncompressedBytes = DecompressBytesToUTF8String(Bytes);

            // The first dash ends the header length; for "6-120,95…" indx is 1 and lengthsLength
            // is 6.
            int indx = uncompressedBytes.IndexOf("-");
            int lengthsLength = System.Convert.ToInt32(uncompressedBytes.Substring(0, indx));



            if (lengthsLength > 0)
            {
                string lengths = uncompressedBytes.Substring(indx + 1, lengthsLength);

                string[] lengthArray = lengths.Split(',');

                // The first XML starts just after the header: 1 + 6 + 1 = 8 in the example, and
                // each step adds that XML's length.
                int startIndex = indx + lengthsLength + 1;

                for (int i = 0; i < lengthArray.Length; i++)
                {
                    int length = System.Convert.ToInt32(lengthArray[i]);
                    string data = uncompressedBytes.Substring(startIndex, length);

                    System.Data.DataSet ds = DeSerializeDataSetXml(data);

                    returnSets.Add(ds);

                    startIndex += length;

                }
            }

            return returnSets;
        }
    }


    /// <summary>
    /// Writes a zip archive entry by entry to a caller-supplied stream; call AddFile as often as
    /// needed, then CloseZipFile, then Dispose.
    /// </summary>
    public class ZipFileCreator
    {
        private ZipOutputStream m_zipOutputStream;
        /// <summary>
        /// Reused for every entry and reset before each one.
        /// </summary>
        private Crc32 m_crc;

        /// <summary>
        /// All entries from this instance are written at level 9.
        /// </summary>
        public ZipFileCreator(Stream baseStream)
        {
            m_zipOutputStream = new ZipOutputStream(baseStream);
            m_zipOutputStream.SetLevel(9);
            m_crc = new Crc32();
        }

        /// <summary>
        /// Reads the stream whole into memory and writes it as one entry under fileName.
        /// </summary>
        public void AddFile(string fileName, Stream stream)
        {
            // The buffer is sized to the stream's full length and filled from its current
            // position, so the stream is expected to be at its start.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);

            ZipEntry entry = new ZipEntry(fileName);
            entry.DateTime = System.DateTime.Now;

            m_crc.Reset();
            m_crc.Update(buffer);
            entry.Crc = m_crc.Value;

            m_zipOutputStream.PutNextEntry(entry);
            m_zipOutputStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes the central directory; entries added afterwards would not appear in it.
        /// </summary>
        public void CloseZipFile()
        {
            m_zipOutputStream.Finish();
        }

        /// <summary>
        /// Closes the zip stream; CloseZipFile must come first for the archive to be complete.
        /// </summary>
        public void Dispose()
        {
            m_zipOutputStream.Close();
            m_zipOutputStream.Dispose();
        }
    }
}
