/*
 * Reads, writes and deletes savegames as XML files whose names are taken relative to
 * Application.persistentDataPath. Writing serializes with the data's runtime type, so a later read
 * must pass that same type. A failed read returns null after logging an error.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Savegames are XML files (public fields) under Application.persistentDataPath.
/// </summary>
public static class SaveGameManager
{
    /// <summary>
    /// Returns null when there is no savegame or it cannot be read.
    /// </summary>
    public static object LoadSaveGame(string _file, Type _type)
    {
        string path = GetPath(_file);
        // A missing file returns null without logging, so callers see the same null for no
        // savegame and an unreadable one.
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XmlSerializer(_type).Deserialize(stream);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("could not read savegame " + path + ": " + e.Message);
            return null;
        }
    }

    public static void WriteSaveGame(ISaveGame _data, string _file)
    {
        string path = GetPath(_file);
        // Creates any missing folders on the path, including subfolders in _file; existing folders
        // are left alone.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // File.Create overwrites an existing savegame; write errors are not caught here and reach
        // the caller.
        using (FileStream stream = File.Create(path))
        {
            new XmlSerializer(_data.GetType()).Serialize(stream, _data);
        }
        Debug.Log("saved game to " + path);
    }

    public static void DeleteSaveGame(string _file)
    {
        string path = GetPath(_file);
        // Deleting a missing savegame does nothing and logs nothing.
        if (File.Exists(path))
        {
            File.Delete(path);
            Debug.Log("deleted savegame " + path);
        }
    }

    private static string GetPath(string _file)
    {
        return Path.Combine(Application.persistentDataPath, _file);
    }
}
