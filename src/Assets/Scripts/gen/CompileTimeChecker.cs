using System;
using System.IO;
using UnityEngine;

/// <summary>
/// This custom class can be used to create a tiny .cs file, that contains the current time of the compile.
/// This file can then be referenced in a build, where it gives us a good idea for a unique string that's unknown to the
/// build prior to compilation, for a specific run.
/// </summary>
public class CompileTimeChecker
{
    /// <summary>
	/// The class name.
	/// </summary>
	private const string ClassName = "CurrentCompileTime";

	/// <summary>
	/// The target code file.
	/// </summary>
	private const string TargetCodeFile = "Assets/Scripts/gen/CurrentCompileTime.cs";

	/// <summary>
	/// Initializes a new instance of the <see cref="CompileTimeChecker"/> class.
	/// </summary>
	public CompileTimeChecker()
	{
		// ToString uses the machine's current culture, so the format varies by locale. Two runs
		// within the same second produce equal strings and skip the write.
		string now = System.DateTime.Now.ToString();
		// Reads the value compiled from the previously generated file, so CurrentCompileTime must
		// exist and compile before this runs.
		string oldTime = CurrentCompileTime.Time;

        if (oldTime != now) {
			// Generate a new file containing time of this compile!
			CreateNewBuildVersionClassFile(now);
        }
	}



    /// <summary>
	/// Creates the new build version class file.
	/// </summary>
	/// <returns>The new build version class file.</returns>
	private static string CreateNewBuildVersionClassFile(string compileTime)
	{
		// IMPORTANT:
		// We're not appending here, because we want to destroy old files to avoid weird compile errors.
		// We should always be considered the last valid version that was used.
		using (StreamWriter writer = new StreamWriter(TargetCodeFile, false))
		{
			try
			{
				// The StreamWriter with append false has already truncated the file. If generation
				// throws, the error is logged and the file is left empty.
				string fileContents = GenerateCode(compileTime);

				writer.WriteLine("{0}", fileContents);

			}
			catch (Exception exception)
			{
				// NOTE: Do not localise the message. Error messages should be in english.
				string errorString = " threw:\n" + exception.ToString();
				Debug.LogError(errorString);
			}
		}

		return TargetCodeFile;
	}

	/// <summary>
	/// Generates the code.
	/// </summary>
	/// <returns>The code.</returns>
	/// <param name="compileTime">Compile time.</param>
	private static string GenerateCode(string compileTime)
	{
		string generatedClassComment = "//\n" +
									   "// AUTO GENERATED FILE\n" +
									   "//\n";

		string classDefinition = generatedClassComment + 
			                     "public static class " + ClassName + "\n" +
			                     "{\n";

		// Produces a single line declaring Time as the given string in double quotes. The value is
		// inserted as-is.
		string classDecalreation = string.Format("\tpublic static readonly string Time = \"{0}\";", compileTime);
		string classEnd = "\n}\n";

		return classDefinition + classDecalreation + classEnd;
	}

}
