/*
 * Writes one string to a file under Application.persistentDataPath and reads the first line of
 * that file back.
 */
using UnityEngine;
using System.IO;

public class SaveManager
{
    public SaveManager()
    {
    }

    public static void Save(string gs, string filename)
    {
        string path = Application.persistentDataPath + "//" + filename;
        //创建文件 
        StreamWriter sw;
        FileInfo t = new FileInfo(path);
        // CreateText replaces any existing file of the same name.
        sw = t.CreateText();
        //写入 
        sw.WriteLine(gs);
        //关闭流 
        sw.Close();
        //销毁流 
        sw.Dispose();
    }

    public static string Load(string filename)
    {
        StreamReader sr = null;

        //使用流的形式读取 
        try
        {
            string path = Application.persistentDataPath + "//"
                + filename;
            Debug.Log(path);
            // Any exception while opening, such as a missing file, makes Load return null.
            sr = File.OpenText(path);
        }
        catch (System.Exception)
        {
            return null;
        }

        // Only the first line is returned, so saved text containing line breaks comes back cut at
        // the first one. An empty file also gives null.
        string line = sr.ReadLine();
        if (line == null)
        {
            sr.Close();
            return null;
        }

        //关闭流 
        sr.Close();
        //销毁流 
        sr.Dispose();

        return line;
    }

}
