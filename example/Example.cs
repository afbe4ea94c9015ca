/*
 * Builds the communication settings an encoder is given through a kernel (DowngradedCom "False",
 * empty DowngradedMode) and fills a file named MyMenu0 with the command-line arguments. It then
 * encodes the file, checks the bytes, writes them back into the same file and prints the result of
 * each step.
 */
#:project ../src/KernelComponents/CalculationExtensions/PersonalisationMyMenuEncoders/PersonalisationMyMenuEncoders.csproj
using Nano3Personalisation;
using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Files;
using PersonalisationMyMenuEncoders;

string modePath = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#CommunicationMode|PRM#";
ParametersManagerBrick envPm = new ParametersManagerBrick();
envPm.Add(modePath + "DowngradedCom|ATB#value", new StringAttribute("False"));
envPm.Add(modePath + "DowngradedMode|ATB#value", new StringAttribute(""));
Kernel kernel = new Kernel();
// The brick must be registered under this element name in the kernel's ElementsProvider; the tests
// register it in the same way.
kernel.ElementsProvider.Add("ATV12#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel", envPm);
FileContent file = new FileContent("MyMenu0");
file.AddRange(args.Select(a => new FileContentElement(new StringAttribute(a))));
PersonalisationMyMenuFileEncoder encoder = new PersonalisationMyMenuFileEncoder();
encoder.SetKernel(kernel);
byte[] data = encoder.EncodeContent(file);
Console.WriteLine("Bytes: " + string.Join(" ", data));
Console.WriteLine("CanWriteData: " + encoder.CanWriteData(file, data));
// The tests show that writing replaces entries with the bytes at even indices, so the next line
// prints the written values, not the arguments.
encoder.WriteInFile(file, data);
Console.WriteLine("Entries: " + string.Join(" ", file.Select(e => e.GetAttribute().AsString())));
// RebuildRequests is a static counter kept by the stub, and only a rebuild request made by the
// write raises it.
Console.WriteLine("Rebuild requested: " + (PersonalisationHMIDataManager.RebuildRequests > 0));
