/*
 * Converts a file's list of attribute elements to and from a buffer of two bytes per element, and
 * checks whether an incoming buffer fits that file. EncodeContent writes one pair per element, and
 * WriteInFile reads the first byte of each pair back into the attributes in the same order.
 * CanWriteData accepts a buffer whose pair count matches the element count exactly. When a
 * downgraded-communication flag in an environment parameter model is set, it can also accept a
 * longer or shorter buffer, depending on the mode. After writing, some files also trigger
 * PersonalisationHMIDataManager.FieldParamListFromMyMenuList.
 */
using System.Collections.Generic;
using System.Linq;
using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Files;
using Nano3Personalisation;

namespace PersonalisationMyMenuEncoders
{
    public class PersonalisationMyMenuFileEncoder : FileEncoder
    {
        /// <summary>
        /// Key of the parameter model from which CanWriteData reads the two downgraded settings at
        /// the paths below.
        /// </summary>
        private string extraDataPM = "ATV12#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        private string downgradedComPath = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#CommunicationMode|PRM#DowngradedCom|ATB#value";
        private string downgradedModePath = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#CommunicationMode|PRM#DowngradedMode|ATB#value";

        private bool DowngradedCom(ParametersManagerBrick envPm)
        {
            IAttribute a = (IAttribute)envPm.GetElement(downgradedComPath);
            return a.AsBoolean();
        }

        private string DowngradedMode(ParametersManagerBrick envPm)
        {
            IAttribute a = (IAttribute)envPm.GetElement(downgradedModePath);
            return a.AsString();
        }

        public override byte[] EncodeContent(IFileContent fileToEncode)
        {
            IList<FileContentElement> content = fileToEncode.GetContent();
            // Each element takes exactly two bytes, so the buffer length is always twice the
            // element count.
            byte[] data = new byte[content.Count * 2];
            int pos = 0;
            foreach (FileContentElement current in content)
            {
                IAttribute attribute = current.GetAttribute();
                bool written = false;
                // An empty string and the value 255 both encode as the pair 255,255; any other
                // parsed value b encodes as b,0, so "42" gives 42,0.
                if (attribute.AsString().Length != 0)
                {
                    byte.TryParse(attribute.AsString(), out byte b);
                    if (b != 255)
                    {
                        data[pos] = b;
                        data[pos + 1] = 0;
                        written = true;
                    }
                }
                if (!written)
                {
                    data[pos] = 255;
                    data[pos + 1] = 255;
                }
                pos += 2;
            }
            Trace(fileToEncode, data);
            return data;
        }

        private void Trace(IFileContent fileToEncode, byte[] fileData)
        {
            string message = string.Empty;
            for (int i = 0; i < fileData.Length; i++)
            {
                message += string.Format("{0} ", fileData[i]);
            }
        }

        public override bool CanWriteData(IFileContent fileToWriteOn, byte[] fileData)
        {
            bool result = false;
            IList<FileContentElement> content = fileToWriteOn.GetContent();
            // Exact fit: three elements need exactly six bytes.
            if (fileData.Length != 0 && fileData.Length % 2 == 0 && fileData.Length / 2 == content.Count)
            {
                result = true;
            }
            else
            {
                // Only a size mismatch reaches this lookup; with downgraded communication off, or
                // a mode other than the two below, the result stays false.
                ParametersManagerBrick envPm = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(extraDataPM);
                if (DowngradedCom(envPm))
                {
                    string downgradedMode = DowngradedMode(envPm);
                    if (downgradedMode != null)
                    {
                        switch (downgradedMode)
                        {
                            // Pair counts use integer division, so with three elements an
                            // eight-byte buffer holds four pairs, which DRIVE_SUP accepts and
                            // DRIVE_LESS rejects.
                            case "DRIVE_SUP":
                                if (fileData.Length / 2 >= content.Count)
                                {
                                    result = true;
                                }
                                break;
                            case "DRIVE_LESS":
                                if (fileData.Length / 2 <= content.Count)
                                {
                                    result = true;
                                }
                                break;
                        }
                    }
                }
            }
            return result;
        }

        public override void WriteInFile(IFileContent fileToWriteOn, byte[] fileData)
        {
            IList<FileContentElement> content = fileToWriteOn.GetContent();
            int pos = 0;
            foreach (FileContentElement current in content)
            {
                // A short buffer stops the loop and leaves later elements unchanged; pairs beyond
                // the element count are never read.
                if (pos >= fileData.Length)
                {
                    break;
                }
                IAttribute attribute = current.GetAttribute();
                // Only the first byte of each pair is stored, as its decimal string, so a 255,255
                // pair writes "255".
                attribute.ChangeFromString(this, fileData[pos].ToString());
                pos += 2;
            }
            Trace(fileToWriteOn, fileData);

            PersonalisationHMIDataManager pMgr = new PersonalisationHMIDataManager(kernel);
            // The refresh runs only for a non-empty file name whose last character is '0'.
            if (fileToWriteOn.GetName().Length != 0 && fileToWriteOn.GetName()[fileToWriteOn.GetName().Length - 1] == '0')
            {
                pMgr.FieldParamListFromMyMenuList();
            }
        }
    }
}
