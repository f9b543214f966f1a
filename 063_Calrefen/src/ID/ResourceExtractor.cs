/*
 * Copies resources embedded in the executing assembly out to files under a target directory. The
 * constructor fixes the resource name prefix and creates the directory. Extract maps a file name
 * to a resource name, writes the resource out and returns the resulting path.
 */
using System;
using System.Reflection;
using System.IO;

namespace Calrefen.ID
{
    class ResourceExtractor
    {
        public string resourcePrefix;
        public string targetDir;
        public ResourceExtractor(string resourcePrefix, string targetDir)
        {
            this.resourcePrefix = resourcePrefix;
            if(!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            this.targetDir = targetDir;
        }
        public string Extract(string filename, string targetname = null, string targetsubdir = null)
        {
            // Without a target name, the file is written under its resource file name.
            if (string.IsNullOrEmpty(targetname))
            {
                targetname = filename;
            }

            if (!string.IsNullOrEmpty(targetsubdir))
            {
                string dir = Path.Combine(targetDir, targetsubdir);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The subdirectory is prefixed to both names, so it also becomes part of the
                // resource name: subdir lib and file a.dll give lib\a.dll, which is looked up as
                // the prefix followed by lib.a.dll.
                targetname = Path.Combine(targetsubdir, targetname);
                filename = Path.Combine(targetsubdir, filename);
            }

            string resname = resourcePrefix + filename.Replace('\\', '.');
            string targetpath = Path.Combine(targetDir, targetname);

            using (Stream source = Assembly.GetExecutingAssembly().GetManifestResourceStream(resname))
            {
                if (source == null)
                {
                    // A missing resource throws before any target file is created.
                    throw new SystemException("Internal resources '" + filename + "' not found");
                }
                try
                {
                    using (Stream target = File.Create(targetpath))
                    {
                        byte[] buffer = new byte[4096];
                        while (true)
                        {
                            int count = source.Read(buffer, 0, 4096);
                            if (count < 1)
                            {
                                break;
                            }
                            target.Write(buffer, 0, count);
                        }
                    }
                }
                catch
                {
                    // If creating or writing the target throws, the path is returned all the same.
                    return targetpath;
                }
            }

            return targetpath;
        }
  
    }
}
