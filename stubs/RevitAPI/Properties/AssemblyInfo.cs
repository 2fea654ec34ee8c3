// Stand-in for the Revit API (Revit is not available here): version 24 so the loader (RenraNex.Revit.GH.Loader) maps it to Revit 2024.
[assembly: System.Reflection.AssemblyVersion("24.0.0.0")]
[assembly: System.Reflection.AssemblyFileVersion("24.0.0.0")]
