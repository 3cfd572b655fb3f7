using System;
using System.IO;
using Galdara.S57Objects;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Galdara.Tests
{
    /// <summary>The S-57 test cells (tests/cells, copied from shared/testcells) and scratch folders.</summary>
    static class Cells
    {
        public static string Get(string set, string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cells", set, name + ".000");
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "galdara-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Reads metadata, then the whole cell, as the program does for a run.</summary>
        public static S57Cell Read(string path)
        {
            S57Reader.S57Reader reader = new S57Reader.S57Reader(path);
            reader.ImportMetadata(out S57MetaCollection meta);
            reader.Close();
            S57Cell cell = new S57Cell(path) { MetaObjects = meta };
            reader = new S57Reader.S57Reader(path);
            reader.Import(cell);
            reader.Close();
            return cell;
        }
    }
}
