/*
 * Saves and loads one value of type T1 as a JSON file at a path fixed in the constructor. Save
 * logs its failures instead of throwing, and Load does the same for a failed parse.
 */
using System.IO;
using UnityEngine;

public class FileTool<T1>
{
    private string fullPathFile;
    [SerializeField]
    private string fileFormat = ".json";
    
    public FileTool(string directory, string name)
    {
        fullPathFile = BuildPath(directory, name);
    }

    public FileTool(string directory, string name, string format)
    {
        fileFormat = format;
        fullPathFile = BuildPath(directory, name);
    }
    
    private System.Text.Encoding encoding = System.Text.Encoding.UTF8;
    
    public void Save(T1 value)
    {
        try
        { 
            // Writes pretty-printed JSON as UTF-8 and replaces any existing file.
            string js = JsonUtility.ToJson(value, true);
            File.WriteAllText(fullPathFile, js, encoding);
            Debug.Log("Файл успешно сохранен " + fullPathFile);
        }
        catch (System.Exception ex) 
        {
            Debug.LogError("Ошибка создания файла " + ex);
        }
    }

    public T1 Load()
    {
        if (!File.Exists(fullPathFile))
        {
            Debug.LogError($"Файл не найден на диске в расположении - {fullPathFile}" );
            return default;
        }
        
       
        // Read errors here fall outside the try and reach the caller. A missing file or a failed
        // parse instead returns default, which is null for reference types.
        string js = File.ReadAllText(fullPathFile);


        T1 result = default;
        try
        {
            result = JsonUtility.FromJson<T1>(js);
            Debug.Log($"Файл успешно загружен {fullPathFile}");
            return result;

        }
        catch
        {
            Debug.Log("not possible parse str: " + js);
        }

        return default;

    }
    

    public void DeleteFile()
    {
        if (!File.Exists(fullPathFile))
        {
            Debug.LogError("Файл не найден");
            return;
        }
        
        File.Delete(fullPathFile);
    }

    string BuildPath(string directory, string name)
    {
        // Example: ("saves", "user") gives "saves/user.json". An empty directory gives
        // "user.json", which resolves against the working directory.
        return directory == string.Empty ? 
            name + fileFormat : directory + "/" + name + fileFormat;
    }
}
