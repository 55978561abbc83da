namespace VELRATOR.IOModuleProject.FileSystem
{
    public enum FileCategory
    {
        Desktop,
        Document,
        Images,
        Video,
        Music,
        Download
    }

    /// <summary>
    /// Shares its name with VELRATOR.IOModuleProject.FileType. ToString yields the lower-case
    /// member name, such as "pdf".
    /// </summary>
    public enum FileType
    {
        txt,
        pdf,
        doc,
        pptx,
        swf,
        epub,
        mobi,
        jpg,
        bmp,
        avi,
        mp4,
        flv,
        zip,
        exe,
        iso,
        msi,
        partial
    }

    public enum KnownFolder
    {
        Contacts,
        Desktop,
        Documents,
        Downloads,
        Favorites,
        Links,
        Music,
        Pictures,
        SavedGames,
        SavedSearches,
        Videos
    }
}
