/// <summary>
/// Objects that subscribe to SaveMgr's Save and Load events.
/// </summary>
public interface ISaveAndLoad
{
    void Save();
    void Load();
}
