/*
 * A node in the sparse code tree: a key, a description, its children keyed by step number and kept
 * sorted, and Chain, the nodes from the top level down to itself. ACRTree fills Chain only for
 * nodes that end an added path, so other nodes keep an empty list.
 */
using System.Collections.Generic;

namespace ACRCodesUCMockup
{
    class ACRNode
    {
        private SortedDictionary<int,ACRNode> _ACRChildrenNodes;

        public decimal Key { get; set; }
        public string NodeDescription { get; set; }
        public SortedDictionary<int, ACRNode> ACRChildrenNodes { get { return _ACRChildrenNodes; } }

        public List<ACRNode> Chain = new List<ACRNode>();

        public ACRNode(string Desc) {
            _ACRChildrenNodes = new SortedDictionary<int,ACRNode>();
            NodeDescription = Desc;
        }

        public ACRNode(string Desc, decimal aKey) {
            _ACRChildrenNodes = new SortedDictionary<int, ACRNode>();
            NodeDescription = Desc;
            Key = aKey;
        }

        /// <summary>
        /// SortedDictionary.Add throws ArgumentException when the number is already present; this
        /// differs from the indexer used by ACRTree.
        /// </summary>
        public void AddChildNode(int Number, string Description) {
            ACRChildrenNodes.Add(Number, new ACRNode(Description));
        }

        public void AddChildNode(int Number, ACRNode node)
        {
            ACRChildrenNodes.Add(Number, node);
        }
    }
}
