using System.Collections.Generic;
using System.Linq;

namespace TechTalk.SpecRun.Framework.TestSuiteStructure
{
    public static class TestNodeExtensions
    {
        /// <summary>
        /// Searches only the test items under the given node, and throws SpecRunException if no
        /// item has that id.
        /// </summary>
        public static TestItem GetTestItem(this TestNode testNode, int testId)
        {
            var foundTest = testNode.GetTestSequence().FirstOrDefault(testItem => testItem.Id == testId);
            if (foundTest == null)
                throw new SpecRunException("Could not find test with id: " + testId);
            return foundTest;
        }

        /// <summary>
        /// Find a test node with the specified Id in the tree
        /// </summary>
        /// <param name="testNode">Tree root node</param>
        /// <param name="testNodeId">TestNodeId</param>
        public static TestNode GetTestNode(this TestNode testNode, int testNodeId)
        {
            // Searches every node, collections included, breadth-first, and returns the first node
            // whose id matches.
            var foundTest = testNode.GetNodeSequence().FirstOrDefault(node => node.Id == testNodeId);
            if (foundTest == null)
                throw new SpecRunException("Could not find test with id: " + testNodeId);
            return foundTest;
        }

        /// <summary>
        /// Find all 'root' nodes of the specified type. When nodeType is found in a branch, the isn't searched further in this branch.
        /// </summary>
        public static IEnumerable<TestNode> GetMostRootChildNodesOf(this TestNode testNode, TestNodeType nodeType)
        {
            return testNode.GetNodes(node => node.Type == nodeType, visitSubNodesOfFound: false);
        }


        /// <summary>
        /// Returns a list of all items under the tree.
        /// </summary>
        public static IEnumerable<TestItem> GetTestSequence(this TestNode testNode)
        {
            return testNode.GetNodes(node => node is TestItem, visitSubNodesOfFound: false).Cast<TestItem>();
        }

        /// <summary>
        /// Returns a list of all nodes under the tree.
        /// </summary>
        public static IEnumerable<TestNode> GetNodeSequence(this TestNode testNode)
        {
            return testNode.GetNodes(node => true, visitSubNodesOfFound: true);
        }

        /// <summary>
        /// Returns enumerator of nodes that match a specific predicate.
        /// </summary>
        /// <param name="testNode">Tree root node</param>
        /// <param name="predicate">Predicate used to filter nodes</param>
        /// <param name="visitSubNodesOfFound">When true continue searching inside nodes that matched the predicate</param>
        public static IEnumerable<TestNode> GetNodes(this TestNode testNode, System.Predicate<TestNode> predicate, bool visitSubNodesOfFound)
        {
            // Breadth-first traversal in which the caller receives results one at a time as it
            // enumerates them. Only TestCollection nodes are expanded, and a collection whose
            // SubNodes is null would throw here.
            var toSchedule = new Queue<TestNode>();
            toSchedule.Enqueue(testNode);

            while (toSchedule.Count > 0)
            {
                var node = toSchedule.Dequeue();
                if (predicate(node))
                {
                    yield return node;
                    // When a node matches and visitSubNodesOfFound is false, its subtree is
                    // skipped. This is why GetMostRootChildNodesOf returns only the outermost
                    // matching nodes.
                    if (!visitSubNodesOfFound)
                        continue;
                }

                var collection = node as TestCollection;
                if (collection != null)
                {
                    foreach (var subNode in collection.SubNodes)
                        toSchedule.Enqueue(subNode);
                }
            }
        }

        /// <summary>
        /// Calculate the test node that is the closest ancestor of the two given nodes.
        /// Returns the 'parent' of <paramref name="testNode1"/> if the identifiers are the same.
        /// </summary>
        /// <param name="testNode1">The first test node</param>
        /// <param name="testNode2">The second test node</param>
        /// <returns>Closest common ancestor; otherwise null.</returns>
        public static TestNode CalculateCommonRoot(this TestNode testNode1, TestNode testNode2)
        {
            if (testNode1 == null || testNode2 == null)
                return null;
            // Two nodes with the same id are treated as the same node, and the result is that
            // node's parent rather than the node itself.
            if (testNode1.Id == testNode2.Id)
                return testNode1.Parent;

            var t1Chain = testNode1.GetParentChain();
            var t2Chain = testNode2.GetParentChain();

            // Holds the index of the last position where both root-first chains still agree; -1
            // means none. For example, chains [S,A,F1] and [S,A,F2] stop at 1, so the result is A.
            var lastCommonIndex = -1;
            while (t1Chain.Count > lastCommonIndex + 1 &&
                   t2Chain.Count > lastCommonIndex + 1 &&
                   t1Chain[lastCommonIndex + 1].Id == t2Chain[lastCommonIndex + 1].Id)
            {
                lastCommonIndex++;
            }

            // Nodes with different roots have no common ancestor.
            if (lastCommonIndex < 0)
                return null;

            return t1Chain[lastCommonIndex];
        }

        /// <summary>
        /// Get the chain of parent nodes. The last item in the list is <paramref name="testNode"/>
        /// </summary>
        /// <param name="testNode">The test node</param>
        /// <param name="includeCurrent">When true the <paramref name="testNode"/> will be included in the list.</param>
        /// <returns>List of nodes</returns>
        public static List<TestNode> GetParentChain(this TestNode testNode, bool includeCurrent = true)
        {
            // Parents are collected from the node upward and then reversed, so the returned list
            // is ordered root first.
            var parentChain = new List<TestNode>();
            if (includeCurrent)
                parentChain.Add(testNode);
            while (testNode.Parent != null)
            {
                parentChain.Add(testNode.Parent);
                testNode = testNode.Parent;
            }

            parentChain.Reverse();
            return parentChain;
        }
    }
}
