/*
 * Runs whole conversions through Program.Main and compares the written file with the expected
 * NEXUS text. Each test writes its input to a temporary file and passes a format word with the
 * input and output paths. The cases cover a NEXUS translate table, PHYLIP trees numbered by first
 * use, a PAG table rebuilt into one tree, and bad arguments that return 1.
 */
using System.Globalization;
using System.IO;
using Xunit;

namespace BayesTreesConverter.Tests
{
    public class ProgramTests
    {
        // Convert Input through Program.Main; the output file's text, or null when none was written.
        private static string Convert(string Format, string Input, int ExpectedCode = 0)
        {
            // Out is In plus ".out", so it does not exist beforehand, and File.Exists shows
            // whether Main wrote anything.
            string In = Path.GetTempFileName(), Out = In + ".out";
            File.WriteAllText(In, Input);
            Assert.Equal(ExpectedCode, Program.Main(new[] { Format, In, Out }));
            return File.Exists(Out) ? File.ReadAllText(Out) : null;
        }

        private const string Head = "#NEXUS\nbegin trees;\n\ttranslate\n";

        [Fact]
        public void NexusTranslatesTipsAndDropsLabelAndRootLength()
        {
            // Under a culture with a decimal comma the lengths are still read and written with a point.
            CultureInfo Culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            string Output;
            try
            {
                Output = Convert("nexus", "#NEXUS\nbegin trees;\n  Translate\n    1 Homo,\n    2 Pan,\n    3 Gorilla;\n"
                    + "  tree first = [&R] ((1:0.1,2:0.2):0.3,3:0.4);\n"
                    + "  TREE second = [&R] ((1:0.15|0.5,Pongo'tip':0.25)'lab':0.35,2:0.45):0.9;\nend;\n");
            }
            finally { CultureInfo.CurrentCulture = Culture; }
            // Pongo, missing from the translate table, becomes taxon 4 after the three translated
            // names, and its quoted 'tip' is dropped.
            Assert.Equal(Head + "\t\t1 Homo,\n\t\t2 Pan,\n\t\t3 Gorilla,\n\t\t4 Pongo;\n"
                + "\ttree first = ((1:0.1,2:0.2):0.3,3:0.4);\n"
                + "\ttree second = ((1:0.15|0.5,4:0.25):0.35,2:0.45);\nend;\n", Output);
        }

        [Fact]
        public void PhylipNumbersNamesInOrderOfFirstUse()
        {
            // The count line before the first '(' is ignored, white space inside trees is removed,
            // and the quoted 'D' keeps its quotes.
            string Output = Convert("PHYLIP", "2\n((A:1, B:2):3,\n C:4);\n('D',(B:2,A:3):0.5);\n");
            Assert.Equal(Head + "\t\t1 A,\n\t\t2 B,\n\t\t3 C,\n\t\t4 'D';\n"
                + "\ttree tree_1 = ((1:1,2:2):3,3:4);\n\ttree tree_2 = (4,(2:2,1:3):0.5);\nend;\n", Output);
        }

        [Fact]
        public void PagTableBuildsOneUnnamedTree()
        {
            // The first line and the blank line are skipped, and "root" is the root because no row
            // names it, so n1 and C become its children in row order.
            string Output = Convert("pag", "3,1\nA, n1, 1.5, 0\nB,n1,2.5,1\n\nn1,root,0.5\nC,root,3,1\n");
            Assert.Equal(Head + "\t\t1 A,\n\t\t2 B,\n\t\t3 C;\n\ttree tree_1 = ((1:1.5,2:2.5):0.5,3:3);\nend;\n", Output);
        }

        [Fact]
        public void UsageErrorWritesNothing()
        {
            Assert.Null(Convert("newick", "(A,B);", 1));
            Assert.Equal(1, Program.Main(new[] { "nexus", "in.nex" }));
        }
    }
}
