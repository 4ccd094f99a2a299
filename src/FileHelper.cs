/*
 * Static helpers that write a text file, read one back and list the .level files in a folder,
 * joining folder and name with a forward slash.
 */
using System.IO;

public class FileHelper
{
    public static void WriteFile(string file_path, string file_name, string str_info)
    {
        StreamWriter sw;
        FileInfo fl_info = new FileInfo(file_path + "/" + file_name);
        sw = fl_info.CreateText();
        sw.WriteLine(str_info);
        sw.Close();
        sw.Dispose();
    }

    public static string ReadFile(string file_path, string file_name)
    {
        return File.ReadAllText(file_path + "/" + file_name);
    }

    public static FileInfo[] AllFileInfo(string directoryPath)
    {
        DirectoryInfo di = new DirectoryInfo(directoryPath);
        // Only files directly in the folder match; subfolders are not searched.
        return di.GetFiles("*.level");
    }
}
