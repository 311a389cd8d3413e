using PelveTec.Services;


/// <summary>
/// Service that reads typed xml objects by path.
/// </summary>
public interface IDataLoader : IService
{
    /// <summary>
    /// the only function to load an xml object
    /// </summary>
    /// <param name="filePath">file path. absolute or from 'Resources'.</param>
    /// <typeparam name="T">the type T of the xml object. it would be the 'type' of the xml file to be precise</typeparam>
    T Load<T>(string filePath);
}
