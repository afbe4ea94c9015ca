// Stand-in for the ParametersManager kernel, which can't be had: only the members the encoder and its host use.
using System.Collections.Generic;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager
{
    public class ParametersManagerBrick : Dictionary<string, object>
    {
        public object GetElement(string path)
        {
            return this[path];
        }
    }
}

namespace ParametersManager.Architecture
{
    public class ElementsProvider : Dictionary<string, object>
    {
        public T GetElement<T>(string name)
        {
            return (T)this[name];
        }
    }

    public class Kernel
    {
        public ElementsProvider ElementsProvider = new ElementsProvider();
    }
}

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        string AsString();
        bool AsBoolean();
        void ChangeFromString(object sender, string value);
    }

    public class StringAttribute : IAttribute
    {
        private string value;

        public StringAttribute(string value)
        {
            this.value = value;
        }

        public string AsString()
        {
            return value;
        }

        public bool AsBoolean()
        {
            return bool.Parse(value);
        }

        public void ChangeFromString(object sender, string value)
        {
            this.value = value;
        }
    }
}

namespace ParametersManager.Valorizations.Files
{
    public class FileContentElement
    {
        private IAttribute attribute;

        public FileContentElement(IAttribute attribute)
        {
            this.attribute = attribute;
        }

        public IAttribute GetAttribute()
        {
            return attribute;
        }
    }

    public interface IFileContent
    {
        IList<FileContentElement> GetContent();
        string GetName();
    }

    public class FileContent : List<FileContentElement>, IFileContent
    {
        private string name;

        public FileContent(string name)
        {
            this.name = name;
        }

        public IList<FileContentElement> GetContent()
        {
            return this;
        }

        public string GetName()
        {
            return name;
        }
    }

    public abstract class FileEncoder
    {
        protected Kernel kernel;

        public void SetKernel(Kernel kernel)
        {
            this.kernel = kernel;
        }

        public abstract byte[] EncodeContent(IFileContent fileToEncode);
        public abstract bool CanWriteData(IFileContent fileToWriteOn, byte[] fileData);
        public abstract void WriteInFile(IFileContent fileToWriteOn, byte[] fileData);
    }
}
