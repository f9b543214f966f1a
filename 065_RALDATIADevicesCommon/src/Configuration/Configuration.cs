/*
 * Loads and saves the XML device configuration and wraps every read or parse failure in a
 * ConfigurationException. ReadConfiguration returns an empty device list when the file is missing.
 * WriteConfiguration serializes into a stream first. It overwrites the file only when the file is
 * missing or its MD5 hash differs from the new content, and returns whether it wrote anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Xml.Serialization;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Exceptions;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Devices.Common.Configuration;

[XmlRoot(ElementName = "Configuration")]
public class Configuration
{
    [XmlElement("Device")]
    public List<DeviceConfiguration> Devices { get; set; }
}

public class ConfigurationReader
{
    public static Configuration ReadConfiguration(string filePath)
    {
        try
        {
            if (File.Exists(filePath))
            {
                using var fileStream = File.OpenRead(filePath);
                return fileStream.Deserialize<Configuration>();
            }
            // A missing file is not an error; callers get a configuration with an empty, non-null
            // Devices list.
            return new Configuration { Devices = [] };
        }
        catch (Exception ex)
        {
            // Any exception is reported as a format error, including ones from opening the file.
            throw new ConfigurationException($"The configuration file '{filePath}' has invalid format.", ex);
        }
    }

    public static T Deserialize<T>(XElement element)
    {
        try
        {
            return element.Deserialize<T>();
        }
        catch (Exception ex)
        {
            throw new ConfigurationException("Options has invalid format.", ex);
        }
    }
    
    public static T Deserialize<T>(string config)
    {
        try
        {
            return config.Deserialize<T>();
        }
        catch (Exception ex)
        {
            throw new ConfigurationException("Options has invalid format.", ex);
        }
    }

    public static bool WriteConfiguration(string filePath, Configuration configuration)
    {
        using var newFile = configuration.SerializeToStream();
        // The || short-circuits, so the existing file is hashed only when it exists. Hashing the
        // new stream reads it to its end.
        if (!File.Exists(filePath) || !StructuralComparisons.StructuralEqualityComparer.Equals(CalcChecksum(filePath), CalcChecksum(newFile)))
        {
            // Rewinds the stream because the hash above consumed it; without this CopyTo would
            // write nothing.
            newFile.Seek(0, SeekOrigin.Begin);
            using var fileStream = File.Create(filePath);
            newFile.CopyTo(fileStream);
            return true;
        }

        // False means the content was byte-identical and the file was left untouched.
        return false;
    }

    private static byte[] CalcChecksum(string filename)
    {
        using (var md5 = MD5.Create())
        {
            using (var stream = File.OpenRead(filename))
            {
                return md5.ComputeHash(stream);
            }
        }
    }

    private static byte[] CalcChecksum(Stream stream)
    {
        using (var md5 = MD5.Create())
        {
            return md5.ComputeHash(stream);
        }
    }
}
