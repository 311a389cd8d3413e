using PelveTec.Services;


/// <summary>
/// Saves and loads user values by name; the name leaves out the path and the .yml extension.
/// </summary>
public interface IUserDataLoader : IService
{
    /// <summary>
    /// user data loading functionality.
    /// </summary>
    /// <param name="varName">var name that is required for either saving or loading. it does not include the file extension {.yml} and full path</param>
    /// <typeparam name="T">generic type to set the var back to</typeparam>
    T Load<T>(string varName);

    /// <summary>
    /// save user data.
    /// </summary>
    /// <param name="varName">var name that is required for either saving or loading. it does not include the file extension {.yml} and full path</param>
    /// <param name="obj">the value of the var that user wants to save or set or retreive</param>
    /// <typeparam name="T">generic type to set the var back to</typeparam>
    void Save<T>(string varName, T obj);
}
