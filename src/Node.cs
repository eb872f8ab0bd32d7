/*
 * Holds one node of a parsed tree: its children in the order added and fields that other code
 * fills in.
 */
#region USING DIRECTIVES

using System.Collections.Generic;

#endregion // USING DIRECTIVES

namespace BayesTreesConverter
{
    internal class Node
    {
        #region Public Member Variables

        public List<Node> Nodes;
        public double[] Lengths;
        public string TName;
        public string Label;
        public bool Tip;
        /// <summary>
        /// Set by TreeFile.LinkTaxa for tip nodes only, looked up by TName or its translate entry.
        /// </summary>
        public Taxa Taxa;

        #endregion

        #region Public Methods

        // A new node has no children.
        public Node()
        {
            Nodes = new List<Node>();
        }

        // Add a child node.
        public void Add(Node N)
        {
            Nodes.Add(N);
        }

        #endregion
    }
}
