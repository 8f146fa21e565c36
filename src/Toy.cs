/// <summary>
/// Saves and restores every store prop in Factory.items.
/// </summary>
public class Toy
{
    public static void Save()
    {
        foreach (Item item in Factory.items.Values) item.Save();
    }

    public static void Restore()
    {
        foreach (Item item in Factory.items.Values) item.Restore();
    }
}
