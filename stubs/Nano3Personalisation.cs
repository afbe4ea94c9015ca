// Stand-in for the Nano3Personalisation module, which is not rebuilt: it only counts the requests to rebuild the HMI field parameter list.
using ParametersManager.Architecture;

namespace Nano3Personalisation
{
    public class PersonalisationHMIDataManager
    {
        public static int RebuildRequests;

        public PersonalisationHMIDataManager(Kernel kernel)
        {
        }

        public void FieldParamListFromMyMenuList()
        {
            RebuildRequests++;
        }
    }
}
