/*
 * Checks the arguments and converts one tree file into a NEXUS trees block.
 */
#region USING DIRECTIVES

using System;
using System.Linq;

#endregion // USING DIRECTIVES

namespace BayesTreesConverter
{
    internal static class Program
    {
        #region Public Methods

        // Convert INFILE, read in FORMAT, into one NEXUS trees block in OUTFILE.
        public static int Main(string[] Args)
        {
            // Upper-casing the format argument lets it match the enum names whatever its case, so
            // Enum.Parse below cannot fail.
            if (Args.Length != 3 || !Enum.GetNames<TREEFORMAT>().Contains(Args[0].ToUpperInvariant()))
            {
                Console.Error.WriteLine("usage: TreeConverter NEXUS|PHYLIP|PAG INFILE OUTFILE");
                return 1;
            }

            new TreeFile(Args[1], Enum.Parse<TREEFORMAT>(Args[0], true)).Write(Args[2]);
            return 0;
        }

        #endregion
    }
}
