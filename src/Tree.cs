#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;

#endregion // USING DIRECTIVES

namespace BayesTreesConverter
{
    internal class Tree
    {  
        #region Public Member Variables

        public string Name;
        public Node[] Nodes;
        public Node Root;
        
        #endregion  
      
        #region Private Methods

        private Tree()
        {
            Name = null;
            Nodes = null;
            Root = new Node();
        }

        #endregion

        #region Public Methods

        public Tree(string Name, char[] TreeArr) : this()
        {
            this.Name = Name;
            RunTree(TreeArr);
        }
        public Tree(char[] TreeArr) : this()
        {
            RunTree(TreeArr);
        }

        // Start the processing of the tree.
        private void RunTree(char[] TreeArr)
        {
            // PassTree pre-increments before reading, so starting at 0 assumes TreeArr[0] is the
            // opening '(' of the root.
            int No = 0;

            // Pass through the tree array recursively.
            PassTree(Root, TreeArr, ref No);

            // Count the number of node within the tree.
            No = 0;
            // Counting first lets Nodes be sized exactly before FlattenNodes fills it in the same
            // pre-order.
            CountNodes(Root, ref No);
            Nodes = new Node[No];

            // Flatten the tree structure.
            No = 0;
            FlattenNodes(Root, ref No);  
        }
            
        #endregion

        #region Query Methods

        // Count the number of nodes within the tree.
        private void CountNodes(Node N, ref int No)
        {
            No = No + 1;

            foreach (Node nd in N.Nodes)
                CountNodes(nd, ref No);
        }

        // Flatten the tree structure into an array of nodes.
        private void FlattenNodes(Node N, ref int No)
        {
            // Pre-order: a parent always comes before its children, and Nodes[0] is Root.
            Nodes[No++] = N;

            foreach (Node nd in N.Nodes)
                FlattenNodes(nd, ref No);
        }

        // Are we at the end of an object.
        // Did we read a , or a ) or a :.
        private bool StopToken(char S)
        {
            // We added the 0 char into the char array when we run into the final 
            // EOF, so we need to check that also.
            if (S == ',' || S == ')' || S == ':' || S == ';' || S == '|' || S == 0)
                return true;
            return false;
        }

        // Obtain the branch length.
        private void GetBranchLength(Node N, char[] TreeArr, ref int Pos)
        {
            bool Done;
            List<double> L = new List<double>();
            StringBuilder Str;

            // Just exit if not needed.
            if (TreeArr[Pos] != ':')
                return;
            
            // jump over :
            ++Pos;

            // We may have multiple branch lengths, so let's create a variable that
            // we can increase in size at will.
            do
            {
                // Assume there are no more.
                Done = true;
                Str = new StringBuilder();

                // While a number continue.
                do { Str.Append(TreeArr[Pos++]); } while (!StopToken(TreeArr[Pos]));
                
                // Convert the string into a double.
                L.Add(Convert.ToDouble(Str.ToString(), CultureInfo.InvariantCulture));

                // Is there another branch length value.
                if (TreeArr[Pos] == '|')
                {
                    ++Pos;
                    Done = false;
                }
            } while (!Done);


            // Create the branch length
            N.Lengths = new double[L.Count];
            for (int t = 0; t < L.Count; ++t)
                N.Lengths[t] = L[t];            
        }

        // Obtain a tip.
        private void GetTip(Node N, char[] TreeArr, ref int Pos)
        {
            StringBuilder Str = new StringBuilder();

            // While a number continue; a quote ends the name and starts its label, unless the name is quoted.
            do { Str.Append(TreeArr[Pos++]); } while (!StopToken(TreeArr[Pos]) && (TreeArr[Pos] != '\'' || Str[0] == '\''));
            N.TName = Str.ToString();
            N.Tip = true;

            GetLabel(N, TreeArr, ref Pos); // Get the name.
            GetBranchLength(N, TreeArr, ref Pos);
        }

        // Obtain the name of the node.
        private void GetLabel(Node N, char[] TreeArr, ref int Pos)
        {
            StringBuilder Str = new StringBuilder();

            if (TreeArr[Pos] != '\'')
                return;

            // jump over '
            ++Pos;

            // While a number continue.
            do { Str.Append(TreeArr[Pos++]); } while (TreeArr[Pos] != '\'');

            // Jump post the '.
            ++Pos;

            N.Label =  Str.ToString();
        }

        // Pass through each node within the tree.
        private void PassTree(Node N, char[] TreeArr, ref int Pos)
        {
            Node No;

            do
            {
                // Pos starts on the '(' or ',' before each child, so the pre-increment steps onto
                // the child's first character. The loop exits on the character after the last
                // child, which is expected to be ')'.
                ++Pos;
                No = new Node();
                N.Add(No);

                // have we reached the end of the node.
                if (TreeArr[Pos] == '(')
                {
                    // pass down tree.
                    PassTree(No, TreeArr, ref Pos);
                }
                else
                {
                    // read until we stop.
                    GetTip(No, TreeArr, ref Pos);
                }
            } while (TreeArr[Pos] == ',');
            
            // Skip the closing ')' so that a label or branch length directly after it belongs to
            // this internal node.
            ++Pos;
            GetLabel(N, TreeArr, ref Pos);
            GetBranchLength(N, TreeArr, ref Pos);
        }

        // The output of a tree.
        // Write out the branch lengths.
        private void WriteBranch(Node N, StreamWriter Out)
        {
            // A node without a ':' in the input keeps Lengths null and is written with no branch
            // length.
            if (N.Lengths == null)
                return;

            Out.Write(":");
            for (int t = 0; t < N.Lengths.Length; ++t)
            {
                Out.Write(N.Lengths[t].ToString(CultureInfo.InvariantCulture));
                if (t != (N.Lengths.Length - 1))
                    Out.Write("|");
            }
        }

        // Write out an individual Node.
        private void WriteNode(Node N, StreamWriter Out)
        {
            // see if a tip.
            if (N.Tip)
            {
                // write out the number.
                Out.Write("{0}", N.Taxa.No);
                    
                // the branch length.
                if (N.Lengths != null)
                    WriteBranch(N, Out);

                return;
            }
            
            Out.Write("(");
            for (int x = 0; x < N.Nodes.Count; ++x)
            {
                WriteNode(N.Nodes[x], Out);
                if (x != (N.Nodes.Count -1))
                    Out.Write(",");
            }
            Out.Write(")");

            // The root's own branch length is never written, even when one was parsed.
            if (N != Root)
            {
                // the own branch length.
                WriteBranch(N, Out);
            } 
        }

        // Write out a tree to a StreamWriter.
        public void Write(StreamWriter Out)
        {
            WriteNode(Root, Out); 
        }

        #endregion
    }
}
