/*
 * Builds a sparse code tree from path strings, where each step picks a child by number. AddPath
 * reads one digit per character, and AddPathAngio reads dot-separated numbers. Missing
 * intermediate nodes are created blank, with an empty description and a key of 0. The node at the
 * end of the path then gets the description, the key and the chain of nodes walked. RootLevel
 * returns the top-level nodes as a new array in ascending order of their number on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ACRCodesUCMockup
{
    /// <summary>
    /// A tree object meant to parse the lookup to nodes,could be generalized to any tree 
    /// where each level is totaly dependent on the level above
    /// </summary>
    class ACRTree
    {
        public ACRNode[] RootLevel { get { return Root.ACRChildrenNodes.Values.ToArray(); } }

        private ACRNode Root = new ACRNode("root");

        /// <summary>
        /// Add path is a function which takes a path and adds nodes if necessary 
        /// and converts the leaf node to be the node with the description we want to add..
        /// this method is used instead of creating all the nodes from the get go since we are dealing with a very sparse tree
        /// and we might whant to change the data type at any time
        /// </summary>
        /// <param name="aPath">must be digits of integers we need to convert in the parsing</param>
        /// <param name="aDesc"></param>
        public void AddPath(string aPath, string aDesc, decimal aKey){
            List<ACRNode> Chain = new List<ACRNode>();
            ACRNode Node = Root;
            // For example, AddPath("153", "X", 7) walks root→1→5→3, and node 3 gets description
            // "X", key 7 and chain [1, 15, 153]. A non-digit character makes int.Parse throw
            // FormatException. An empty path leaves the loop unrun, so the root itself takes the
            // description and key.
            foreach (char c in aPath) {
                int AcrCode = int.Parse(new string(c,1));
                if (!Node.ACRChildrenNodes.ContainsKey(AcrCode))
                {
                    // Nodes are created only when missing, so adding the same path again
                    // overwrites the description, key and chain but keeps the existing children.
                    Node.ACRChildrenNodes[AcrCode] = new ACRNode("");
                }
                Node = Node.ACRChildrenNodes[AcrCode];
                Chain.Add(Node);
            }

            Node.NodeDescription = aDesc;
            Node.Key = aKey;
            Node.Chain = Chain;
        }

        public void AddPathAngio(string aPath, string aDesc, decimal aKey)
        {
            List<ACRNode> Chain = new List<ACRNode>();
            ACRNode Node = Root;
            // Dots allow multi-digit steps: "12.3" goes to child 12 and then child 3. Leading
            // zeros parse away, so "1.03" and "1.3" reach the same node. An empty segment, as in
            // "1..2", throws FormatException.
            string[] PathArray = aPath.Split(new char[] { '.' });
            foreach (string pos in PathArray)
            {
                int AcrCode = int.Parse(pos);
                if (!Node.ACRChildrenNodes.ContainsKey(AcrCode))
                {
                    Node.ACRChildrenNodes[AcrCode] = new ACRNode("");
                }
                Node = Node.ACRChildrenNodes[AcrCode];
                Chain.Add(Node);
            }

            Node.NodeDescription = aDesc;
            Node.Key = aKey;
            Node.Chain = Chain;
        }

        public void AddNodeToRoot(int Number, ACRNode node)
        {
            // The node is attached as given and its Chain is not filled; a duplicate number
            // throws.
            Root.AddChildNode(Number, node);
        }
    }
}
