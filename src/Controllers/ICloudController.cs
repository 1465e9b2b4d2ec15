/*
 * Declares a single cloud save operation with no arguments or result.
 */
namespace LORVAFEN.Controllers
{
    public interface ICloudController
    {
        void CloudSaveProcess();
    }
}
