// Stand-in for CRSCLR (the maker's native coordinate-system library): the .crd coordinate-system
// file, kept here as "block.field=value" lines, invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace CRSCLR
{
    public class CRDFileCLR
    {
        public CRSRFCLR m_crsrfclr = new CRSRFCLR();

        public bool WriteCrdFile(string path)
        {
            try
            {
                using (var writer = new StreamWriter(path))
                {
                    writer.WriteLine("CRD 1");
                    foreach (FieldInfo block in typeof(CRSRFCLR).GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        object value = block.GetValue(m_crsrfclr);
                        foreach (FieldInfo field in block.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public))
                        {
                            writer.WriteLine(block.Name + "." + field.Name + "=" +
                                Convert.ToString(field.GetValue(value), CultureInfo.InvariantCulture));
                        }
                    }
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        public bool ReadCrdFile(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || lines[0] != "CRD 1")
            {
                return false;
            }
            var record = new CRSRFCLR();
            var values = new Dictionary<string, string>();
            for (int i = 1; i < lines.Length; i++)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0)
                {
                    values[lines[i].Substring(0, eq)] = lines[i].Substring(eq + 1);
                }
            }
            try
            {
                foreach (FieldInfo block in typeof(CRSRFCLR).GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = block.GetValue(record);
                    foreach (FieldInfo field in block.FieldType.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        string text;
                        if (values.TryGetValue(block.Name + "." + field.Name, out text))
                        {
                            field.SetValue(value, Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            catch (FormatException)
            {
                return false;
            }
            m_crsrfclr = record;
            return true;
        }
    }
}
