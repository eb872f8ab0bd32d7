#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

#endregion // USING DIRECTIVES

namespace BayesTreesConverter
{
    internal class TreeFile
    {
        #region Public Member Variables

        public List<Tree> Trees;
        public List<Taxa> Taxa;

        #endregion

        #region Public Methods

        // Read the trees of a file in the given format and link their tips to numbered taxa.
        public TreeFile(string FileName, TREEFORMAT Format)
        {
            Dictionary<string, string> Translate = new Dictionary<string, string>();
            string Text = File.ReadAllText(FileName);

            Trees = new List<Tree>();
            Taxa = new List<Taxa>();

            if (Format == TREEFORMAT.NEXUS)
                ReadNexus(Text, Translate);
            else if (Format == TREEFORMAT.PHYLIP)
                ReadPhylip(Text);
            else
                ReadPag(Text);

            LinkTaxa(Translate);
        }

        // Write the translate table and the trees as one NEXUS trees block.
        public void Write(string FileName)
        {
            using (StreamWriter Out = new StreamWriter(FileName))
            {
                Out.WriteLine("#NEXUS");
                Out.WriteLine("begin trees;");
                Out.WriteLine("\ttranslate");
                for (int t = 0; t < Taxa.Count; ++t)
                    Out.WriteLine("\t\t{0} {1}{2}", Taxa[t].No, Taxa[t].Name, t == Taxa.Count - 1 ? ";" : ",");

                for (int t = 0; t < Trees.Count; ++t)
                {
                    Out.Write("\ttree {0} = ", Trees[t].Name ?? "tree_" + (t + 1));
                    Trees[t].Write(Out);
                    Out.WriteLine(";");
                }
                Out.WriteLine("end;");
            }
        }

        #endregion

        #region Private Methods

        // The text of a tree from its first '(' on, white space removed and a 0 char appended.
        private static char[] TreeChars(string Text)
        {
            StringBuilder Str = new StringBuilder();

            foreach (char C in Text.Substring(Text.IndexOf('(')))
                if (!char.IsWhiteSpace(C))
                    Str.Append(C);

            return Str.Append('\0').ToString().ToCharArray();
        }

        // Read the translate and tree statements of a NEXUS file.
        private void ReadNexus(string Text, Dictionary<string, string> Translate)
        {
            foreach (string Statement in Text.Split(';'))
            {
                string[] Parts = Statement.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                if (Parts.Length < 2)
                    continue;

                if (Parts[0].Equals("translate", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (string Pair in Parts[1].Split(','))
                    {
                        string[] KeyName = Pair.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                        Translate[KeyName[0]] = KeyName[1].Trim();
                    }
                }
                else if (Parts[0].Equals("tree", StringComparison.OrdinalIgnoreCase))
                    Trees.Add(new Tree(Parts[1].Substring(0, Parts[1].IndexOf('=')).Trim(), TreeChars(Parts[1])));
            }
        }

        // Read each ';'-ended piece of a PHYLIP file that holds a '(' as one unnamed tree.
        private void ReadPhylip(string Text)
        {
            foreach (string Piece in Text.Split(';'))
                if (Piece.Contains('('))
                    Trees.Add(new Tree(TreeChars(Piece)));
        }

        // Read the table of a PAG file, after its first line, as one unnamed tree.
        private void ReadPag(string Text)
        {
            List<string[]> Rows = new List<string[]>();

            foreach (string Line in Text.Split('\n').Skip(1))
                if (Line.Trim().Length > 0)
                    Rows.Add(Array.ConvertAll(Line.Split(','), F => F.Trim()));

            // The root is the parent that is no line's name.
            string Root = Rows.Find(R => !Rows.Exists(C => C[0] == R[1]))[1];
            Trees.Add(new Tree(TreeChars(PagNode(Rows, Root))));
        }

        // The Newick text of a PAG node: a tip's name, or its children with their lengths in brackets.
        private static string PagNode(List<string[]> Rows, string Name)
        {
            List<string[]> Children = Rows.FindAll(R => R[1] == Name);
            if (Children.Count == 0)
                return Name;

            return "(" + string.Join(",", Children.ConvertAll(C => PagNode(Rows, C[0]) + ":" + C[2])) + ")";
        }

        // Link every tip to its taxon, numbering the names from 1 in the order the trees first give them.
        private void LinkTaxa(Dictionary<string, string> Translate)
        {
            Dictionary<string, Taxa> ByName = new Dictionary<string, Taxa>();

            foreach (Tree T in Trees)
                foreach (Node N in T.Nodes)
                {
                    if (!N.Tip)
                        continue;

                    string Name;
                    if (!Translate.TryGetValue(N.TName, out Name))
                        Name = N.TName;

                    if (!ByName.TryGetValue(Name, out N.Taxa))
                    {
                        N.Taxa = new Taxa(Taxa.Count + 1, Name);
                        ByName[Name] = N.Taxa;
                        Taxa.Add(N.Taxa);
                    }
                }
        }

        #endregion
    }
}
