namespace SolteDex.Classi
{
    /// <summary>
    /// Contenitore degli enumerativi condivisi (importato con using static)
    /// </summary>
    public static class CEnumerativi
    {
    }
}
