/*
 * Tests the MyMenu file encoder. Each test builds a fresh kernel holding the two communication
 * settings, and a file whose entries are string attributes. The cases fix how entries become
 * bytes, which byte counts CanWriteData accepts in each mode, and how written bytes replace
 * entries and request a rebuild.
 */
using System.Linq;
using Nano3Personalisation;
using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Files;
using PersonalisationMyMenuEncoders;
using Xunit;

public class PersonalisationMyMenuFileEncoderTests
{
    private const string modePath = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#CommunicationMode|PRM#";

    private static PersonalisationMyMenuFileEncoder Encoder(string downgradedCom, string downgradedMode)
    {
        ParametersManagerBrick envPm = new ParametersManagerBrick();
        envPm.Add(modePath + "DowngradedCom|ATB#value", new StringAttribute(downgradedCom));
        envPm.Add(modePath + "DowngradedMode|ATB#value", new StringAttribute(downgradedMode));
        Kernel kernel = new Kernel();
        kernel.ElementsProvider.Add("ATV12#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel", envPm);
        PersonalisationMyMenuFileEncoder encoder = new PersonalisationMyMenuFileEncoder();
        encoder.SetKernel(kernel);
        return encoder;
    }

    private static FileContent MyMenu(string name, params string[] entries)
    {
        FileContent file = new FileContent(name);
        file.AddRange(entries.Select(e => new FileContentElement(new StringAttribute(e))));
        return file;
    }

    [Fact]
    public void EncodeContentGivesValueAndZeroOr255Twice()
    {
        // Each entry gives two bytes: "12" gives 12 then 0, while the empty entry and "255" each
        // give 255 twice.
        byte[] data = Encoder("False", "").EncodeContent(MyMenu("MyMenu0", "12", "", "255"));
        Assert.Equal(new byte[] { 12, 0, 255, 255, 255, 255 }, data);
    }

    /// <summary>
    /// With two entries, only length 4 is accepted when communication is not downgraded, 6 under
    /// DRIVE_SUP and 2 under DRIVE_LESS; under any other mode no length tested is accepted.
    /// </summary>
    [Theory]
    [InlineData("False", "", 4, true)]
    [InlineData("False", "", 5, false)]
    [InlineData("False", "", 6, false)]
    [InlineData("True", "DRIVE_SUP", 6, true)]
    [InlineData("True", "DRIVE_SUP", 2, false)]
    [InlineData("True", "DRIVE_LESS", 2, true)]
    [InlineData("True", "DRIVE_LESS", 6, false)]
    [InlineData("True", "OTHER", 6, false)]
    public void CanWriteDataChecksEntryCountAndDowngradedMode(string downgradedCom, string downgradedMode, int length, bool expected)
    {
        Assert.Equal(expected, Encoder(downgradedCom, downgradedMode).CanWriteData(MyMenu("MyMenu0", "1", "2"), new byte[length]));
    }

    /// <summary>
    /// A rebuild is requested for MyMenu0 but not for MyMenu1 or an empty name.
    /// </summary>
    [Theory]
    [InlineData("MyMenu0", 1)]
    [InlineData("MyMenu1", 0)]
    [InlineData("", 0)]
    public void WriteInFileTakesEvenBytesAndRebuildsForNameEndingInZero(string name, int requests)
    {
        FileContent file = MyMenu(name, "1", "2", "3");
        // The counter is static and shared by all tests, so the check compares it with this value
        // rather than with zero.
        int before = PersonalisationHMIDataManager.RebuildRequests;
        Encoder("False", "").WriteInFile(file, new byte[] { 12, 0, 255, 255 });
        // Only bytes 0 and 2 are taken, one per entry; two entries change and the third keeps "3".
        Assert.Equal(new[] { "12", "255", "3" }, file.Select(e => e.GetAttribute().AsString()));
        Assert.Equal(before + requests, PersonalisationHMIDataManager.RebuildRequests);
    }
}
