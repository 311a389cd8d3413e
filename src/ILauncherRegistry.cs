/*
 * Reads and writes string values by key under a given registry path.
 */
using PelveTec.Services;


public interface ILauncherRegistry
{
    void SetUp(string registryPath);
    string Read(string key);
    void Write(string key, string val);
}
