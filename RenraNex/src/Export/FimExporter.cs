/*
 * Exports frames of stud members as an encrypted .fim file. CreateExportData runs a MemberArray
 * over the members' frames and builds an XML description of the resulting frames. It then passes
 * that XML to CreateFIM, which gzips it, AES-encrypts it, and prefixes a fixed header and the IV.
 * CreateXml converts coordinates from the active project's length units into ExportUnits, and
 * converts profile sizes from each stud type's own units. Flipped members are translated in place
 * before their axes are read. The result pairs the stream with per-member file-name and count
 * maps, where members equal for fabrication share one entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Comparers.Members;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Projects;
using RenraNex.Transforms;
using System.Text.Json.Serialization;
using System.Xml;

namespace RenraNex.Export
{
    [Serializable]
    [JsonDerivedType(typeof(FimExporter), "RenraNex.Export.FimExporter")]
    public class FimExporter : MemberExporter
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits ExportUnits { get; set; }
        public FimExporter()
        {

        }
        public override Tuple<IExportableData, ExportFileData> CreateExportData(IMachine machine, IEnumerable<Member> item, string directoryPath, string fileName = null)
        {

            // Keeps only members whose assembly is a Frame and drops duplicate frames. If no
            // member belongs to a Frame, First() throws.
            IEnumerable<Frame> frames = item.Select(m => m.Assembly).Select(a => a as Frame).Where(a => a != null).Distinct();
            // The array uses the first frame's Parent and lists every frame id.
            MemberArray frameArray = new MemberArray(frames.First().Parent) {
                Plane = new Plane(new Triple(0, 0, 0), new Triple(1, 0, 0), new Triple(0, 0, 1)),
                AssemblyIds = frames.Select(f => f.Id)
            };
            Table<IAssembly> frameArrayResult = frameArray.Execute().Assemblies;
            // From here on, frames are the Frame assemblies in the array result, not the input
            // frames.
            frames = frameArrayResult.Where(a => a is Frame).Select(a => a as Frame);

            // Create the xml and fim data for the given Frames
            XmlDocument xmlDoc = CreateXml(frames, fileName);

            // The returned stream is positioned at 0, ready to read.
            MemoryStream fimStream = CreateFIM(xmlDoc);

            StreamExportableData exportable = new StreamExportableData(fileName, ".fim", fimStream);
            new XML(xmlDoc) { Name = fileName };

            ExportableData data = exportable;
            // For example, a name of "job" gives "job.fim". The name comes from fileName, which
            // may be null.
            string dataFileName = data.Name + data.Extension;

            // The comparer makes members that are equal for fabrication share one key. All members
            // map to the same file name.
            Dictionary<Member, string> exportFileNames = new Dictionary<Member, string>(new MemberFabricationEqualityComparer(false));
            foreach (Member member in item)
            {
                if (!exportFileNames.ContainsKey(member))
                {
                    exportFileNames[member] = dataFileName;
                }
            }

            Dictionary<Member, int> exportMultiples = new Dictionary<Member, int>(new MemberFabricationEqualityComparer(false));
            // Counts members per fabrication-equal group. Three equal members give a count of 3.
            foreach (Member member in item)
            {
                if (exportMultiples.ContainsKey(member))
                {
                    exportMultiples[member]++;
                }
                else
                {
                    exportMultiples[member] = 1;
                }
            }

            ExportFileData exportFileData = new ExportFileData(exportFileNames, exportMultiples);
            return new Tuple<IExportableData, ExportFileData>(data, exportFileData);
        }

        //returns an array of bytes - used to encrypt the xml
        private static byte[] Compress_zLib(MemoryStream inputStream)
        {
            // xmlDoc.Save leaves the stream at its end; without this rewind CopyTo would copy
            // nothing.
            inputStream.Seek(0, SeekOrigin.Begin);

            MemoryStream memoryStream = new MemoryStream();
            // The GZipStream is opened with leaveOpen set to true. Closing it writes the gzip
            // trailer but keeps memoryStream readable.
            GZipStream gzipStream = new GZipStream(memoryStream, CompressionMode.Compress, true);
            inputStream.CopyTo(gzipStream);
            gzipStream.Close();

            memoryStream.Seek(0, SeekOrigin.Begin);
            // ToArray returns the whole buffer whatever the position, so the seek before it has no
            // effect on the result.
            return memoryStream.ToArray();
        }

        public MemoryStream CreateFIM(XmlDocument xmlDoc)
        {
            MemoryStream stream = new MemoryStream();
            xmlDoc.Save(stream);

            byte[] compressedBytes = Compress_zLib(stream);
            // These bytes are written first, ahead of the IV and the ciphertext.
            byte[] fimFile1stBytes = { 0xFC, 0xAD, 0x01, 0x09 }; // required in fim files

            byte[] secretKey = new byte[16]; // placeholder for the 128-bit FIM key
            using (Aes myAes = Aes.Create())
            {
                // A 128-bit key size matches the 16-byte key array.
                myAes.KeySize = 128;
                myAes.Key = secretKey;
                // Each call gets a fresh random IV, which is stored in clear after the header so
                // the file can be decrypted.
                myAes.GenerateIV();
                byte[] iv = myAes.IV;

                byte[] encryptedBytes = null; // the encrypted xml

                using (MemoryStream encrypted = new MemoryStream()) // user "using" to ensure that it is properly disposed and closed after running.
                {
                    // Aes.Create defaults to CBC with PKCS7 padding. Disposing the writer disposes
                    // the CryptoStream, which writes the final padded block.
                    using (CryptoStream cryptoStream = new CryptoStream(encrypted, myAes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        using (var binaryWriter = new BinaryWriter(cryptoStream)) // user "using" to ensure that it is properly disposed and closed after running.
                        {
                            //Encrypt Data
                            binaryWriter.Write(compressedBytes, 0, compressedBytes.Length);
                        }
                    }
                    // This is read after the inner usings close, so the last block is included.
                    // MemoryStream.ToArray still works after the CryptoStream has closed the
                    // stream.
                    encryptedBytes = encrypted.ToArray();
                }
                MemoryStream fimStream = new MemoryStream();
                // File layout: 4 header bytes, then the 16-byte IV, then the ciphertext.
                fimStream.Write(fimFile1stBytes, 0, fimFile1stBytes.Length);
                fimStream.Write(iv, 0, iv.Length);
                fimStream.Write(encryptedBytes, 0, encryptedBytes.Length);
                fimStream.Position = 0;

                return fimStream;
            }
        }

        public XmlDocument CreateXml(IEnumerable<Frame> frames, string projectName)
        {
            XmlDocument doc = new XmlDocument();

            // Member coordinates are taken to be in the active project's units when converted.
            LengthUnits currentLengthUnits = RenraNexProject.ActiveProject.LengthUnits;

            // Create the root element
            XmlElement root = doc.CreateElement("framecad_import");
            root.SetAttribute("name", projectName); // Set the 'name' attribute
            doc.AppendChild(root);

            // Create the 'jobnum' element
            XmlElement jobnum = doc.CreateElement("jobnum");
            // The text is the three characters quote, space, quote.
            jobnum.InnerText = "\" \"";
            root.AppendChild(jobnum);

            // Create the 'client' element
            XmlElement client = doc.CreateElement("client");
            client.InnerText = "\" \"";
            root.AppendChild(client);

            // Create the 'drawing_info' element with its attributes and child element
            XmlElement drawingInfo = doc.CreateElement("drawing_info");
            // Writes "Imperial" only when ExportUnits holds the enum's default value; any other
            // value writes "Metric".
            drawingInfo.SetAttribute("units", ExportUnits == default(LengthUnits) ? "Imperial" : "Metric");
            drawingInfo.SetAttribute("envelope_ref", "Centre");
            drawingInfo.SetAttribute("stick_ref", "Left");

            XmlElement datedrawn = doc.CreateElement("datedrawn");
            // Uses the local current date.
            datedrawn.InnerText = DateTime.Now.ToString("dd-MM-yyyy");
            drawingInfo.AppendChild(datedrawn);
            root.AppendChild(drawingInfo);

            // Create the 'plan' element with attributes
            XmlElement plan = doc.CreateElement("plan");
            plan.SetAttribute("name", projectName);

            // Create the 'elevation' element
            XmlElement elevation = doc.CreateElement("elevation");
            elevation.InnerText = "0.0";

            // Create the 'frame' element with attributes
            foreach (Frame frame in frames)
            {
                XmlElement frameElement = doc.CreateElement("frame");
                frameElement.SetAttribute("name", frame.Name);
                frameElement.SetAttribute("type", "Miscellaneous");

                // Create the child 'elevation' element for the 'frame'
                XmlElement frameElevation = doc.CreateElement("elevation");
                frameElevation.InnerText = "0.000";
                frameElement.AppendChild(frameElevation);


                // Create the 'envelope' element with multiple 'vertex' children
                XmlElement envelope = doc.CreateElement("envelope");
                STUDIO.Core.Geometry.Polyline envelopePolyline = frame.GetEnvelope();
                // The last point is omitted, so a closed polyline whose last point repeats its
                // first writes each corner once.
                foreach (Triple point in envelopePolyline.Points.Take(envelopePolyline.Points.Count - 1))
                {
                    XmlElement vertex = doc.CreateElement("vertex");
                    vertex.InnerText = FormatPoint(point, currentLengthUnits);
                    envelope.AppendChild(vertex);
                }
                frameElement.AppendChild(envelope);

                // Tool actions are gathered per frame and appended after all of the frame's
                // sticks, as siblings rather than inside each stick.
                List<XmlElement> memberOperations = new List<XmlElement>();

                // Create 'stick' elements for each member in the frame
                foreach (Member member in frame.GetMembers())
                {
                    
                    XmlElement stickElement = doc.CreateElement("stick");
                    stickElement.SetAttribute("name", member.Name);
                    stickElement.SetAttribute("type", "Stud");

                    // A flipped member is moved one profile height along its normal; otherwise the
                    // translation is zero.
                    bool flipMember = IsFlipped(member);
                    Triple translationVector = new Triple(0,0,0) ;
                    if (flipMember)
                    {
                        translationVector = member.Normal.Normalized() * member.MemberType.Height;
                    }

                    Transform flipTransform = Transform.CreateTranslation(translationVector);

                    // The transform is applied to the member itself and is not undone here. The
                    // axis is read afterwards, so flipped sticks are written at the moved
                    // position.
                    member.Transform(flipTransform);
                    ICurve analyticalAxis = member.Axis.Duplicate();

                    XmlElement startElement = doc.CreateElement("start");
                    startElement.InnerText = FormatPoint(analyticalAxis.Start, currentLengthUnits);
                    stickElement.AppendChild(startElement);

                    XmlElement endElement = doc.CreateElement("end");
                    endElement.InnerText = FormatPoint(analyticalAxis.End, currentLengthUnits);
                    stickElement.AppendChild(endElement);

                    XmlElement profileElement = doc.CreateElement("profile");
                    // Assumes every member's type is a StudMemberType. The dimensions are
                    // converted from that type's units to ExportUnits.
                    StudMemberType studMemberType = member.MemberType as StudMemberType;
                    double conversion = LengthUnitHelpers.GetConversionFactor(studMemberType.LengthUnits, ExportUnits);
                    // "0.###" gives at most three decimals with a dot separator: 3.5 writes "3.5"
                    // and 1.23456 writes "1.235".
                    profileElement.SetAttribute("web", (studMemberType.Width * conversion).ToString("0.###", CultureInfo.InvariantCulture));
                    profileElement.SetAttribute("l_flange", (studMemberType.Height * conversion).ToString("0.###", CultureInfo.InvariantCulture));
                    // Both flanges use Height, and both lips use LipWidth.
                    profileElement.SetAttribute("r_flange", (studMemberType.Height * conversion).ToString("0.###", CultureInfo.InvariantCulture));
                    profileElement.SetAttribute("l_lip", (studMemberType.LipWidth * conversion).ToString("0.###", CultureInfo.InvariantCulture));
                    profileElement.SetAttribute("r_lip", (studMemberType.LipWidth * conversion).ToString("0.###", CultureInfo.InvariantCulture));
                    profileElement.SetAttribute("shape", studMemberType.Section.ToString());
                    stickElement.AppendChild(profileElement);

                    XmlElement flippedElement = doc.CreateElement("flipped");
                    // bool.ToString writes "True" or "False".
                    flippedElement.InnerText = flipMember.ToString();
                    stickElement.AppendChild(flippedElement);

                    // Create 'tool_action' elements within 'stick'
                    foreach (IOperation operation in member.UserOperations)
                    {
                        memberOperations.Add(CreateToolActionElement(operation, member, doc));
                    }

                    frameElement.AppendChild(stickElement);

                }
                foreach (XmlElement opsElement in memberOperations)
                {
                    frameElement.AppendChild(opsElement);
                }

                plan.AppendChild(frameElement);
            }
            root.AppendChild(plan);
            return doc;
        }

        private XmlElement CreateToolActionElement(IOperation op, Member member, XmlDocument doc)
        {
            StudOperation studOperation = op as StudOperation;
            // Any operation that is not a StudOperation throws and aborts the whole XML build.
            if (studOperation == null)
            {
                throw new Exception("Only StudOperations can be added to a FIM file");  
            }
            
            double location = op.Location;
            double distanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            // A location within tolerance of either end is moved inward by the tolerance. With a
            // tolerance of 0.01 and a length of 100, 0 becomes 0.01 and 100 becomes 99.99.
            if (location < distanceTolerance)
            {
                location += distanceTolerance;
            }
            else if(location > member.Axis.Length - distanceTolerance) 
            {
                location -= distanceTolerance;
            }

            // Turns the distance back into an axis parameter, matching how
            // RibStudFlangeConnectionType computes locations.
            double parameter =  location / member.Axis.Length;
            Triple pointOnAxis = member.Axis.PointAtParameter(parameter);
            Triple start = pointOnAxis - (member.Normal * member.MemberType.Height * 1.5);
            Triple end = pointOnAxis + (member.Normal * member.MemberType.Height * 1.5);
            
            XmlElement toolActionElement = doc.CreateElement("tool_action");
            toolActionElement.SetAttribute("name", studOperation.Type.FabricationName);
            
            XmlElement startElement = doc.CreateElement("start");
            startElement.InnerText = FormatPoint(start , RenraNexProject.ActiveProject.LengthUnits);
            toolActionElement.AppendChild(startElement);

            XmlElement endElement = doc.CreateElement("end");
            endElement.InnerText = FormatPoint(end, RenraNexProject.ActiveProject.LengthUnits);
            toolActionElement.AppendChild(endElement);
            
            return toolActionElement;
        }

        private string FormatPoint(Triple point, LengthUnits currentLengthUnits)
        {
            // For example, with a conversion factor of 1, the point (1.5, 0, 2.25) formats as
            // "1.5,0,2.25".
            double conversion = LengthUnitHelpers.GetConversionFactor(currentLengthUnits, ExportUnits);

            string x = (point.X * conversion).ToString("0.###", CultureInfo.InvariantCulture);
            string y = (point.Y * conversion).ToString("0.###", CultureInfo.InvariantCulture);
            string z = (point.Z * conversion).ToString("0.###", CultureInfo.InvariantCulture);

            return string.Join(",", new[] {x, y, z});
        }

        /// <summary>
        /// Crosses the axis direction at mid-parameter with the member normal and tests the result
        /// against the frame's plane normal. Axis (1,0,0) with normal (0,1,0) gives (0,0,1), and a
        /// dot of 1 with plane Z (0,0,1) means flipped. A member whose assembly is not a Frame
        /// counts as flipped.
        /// </summary>
        public bool IsFlipped(Member member)
        {
            if (member.Assembly is Frame frame)
            {
                Triple plateNormal = frame.Plane.Z.Normalized();
                Triple memberNormal = member.Normal;

                return member.Axis.DirectionAtParameter(0.5).Normalized().Cross(memberNormal).Normalized().Dot(plateNormal) > 0;
            }
            return true;
        }
    }
}
