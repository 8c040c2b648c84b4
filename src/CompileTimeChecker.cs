/*
 * Writes a C# source file that stores a time string as a constant. It rewrites the file whenever
 * the current time text differs from the value compiled into CurrentCompileTime. The new value can
 * only be read after the regenerated file is compiled.
 */
using System;
using System.IO;
using UnityEngine;

public class CompileTimeChecker 
{
    const string ClassName = "CurrentCompileTime";
    
    const string TargetCodeFile = "Assets/Scripts/Config/CurrentCompileTime.cs";
    
    public CompileTimeChecker()
    {
        // DateTime.ToString uses the current culture at second precision, so the strings match
        // only within the same second and format. As a result, almost every construction rewrites
        // the file.
        string time = System.DateTime.Now.ToString();
        string storedTime = CurrentCompileTime.Time;
        
        // check if the compile times are different
        if (storedTime != time )
        {
            // make a new file with the new compile time
            CreateNewCompileTimeClassFile(time);
        }
    }

    private static string CreateNewCompileTimeClassFile(string compileTime)
    {
        // Passing false truncates the file. The path is resolved against the working directory,
        // and any exception from opening it is thrown outside the try.
        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(TargetCodeFile, false))
        {
            try
            {
                string code = GenerateCode(compileTime);
                sw.WriteLine("{0}", code);
            }
            catch(Exception e)
            {
                string message = " threw:\n" + e.ToString();
                Debug.LogError(message);
            }
        }
        return TargetCodeFile;
    }
    
    // Generates the CurrentCompileTime class file
    private static string GenerateCode(string compileTime)
    {
        string code = "//\n// AUTO GENERATED FILE\n//\n";
        code += "public static class CurrentCompileTime\n{\n";
        code += string.Format("\tpublic static readonly string Time = \"{0}\";", compileTime);
        code += "\n}\n";
        return code;
    }
}
