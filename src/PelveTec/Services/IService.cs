namespace PelveTec.Services
{
    /// <summary>
    /// Marks a service that the IServiceLocator registers and hands out.
    /// </summary>
    public interface IService
    {
    }
}
