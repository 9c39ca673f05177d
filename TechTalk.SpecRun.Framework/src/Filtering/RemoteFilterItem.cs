/*
 * Runs a delegate as a filter through a RemotableObject wrapper. Match sends the item together
 * with its parent chain as a separate list. The wrapper relinks each node's Parent from that list
 * before calling the delegate, so the matcher can walk up from the item.
 */
using System;
using System.Collections.Generic;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TestSuiteStructure;

namespace TechTalk.SpecRun.Framework.Filtering
{
    [Serializable]
    public class RemoteFilterItem : FilterItem
    {
        private readonly RemoteFilterItemWrapper remoteFilterItemWrapper;

        public RemoteFilterItem(Func<TestItem, bool> matcher)
        {
            remoteFilterItemWrapper = new RemoteFilterItemWrapper(matcher);
        }

        public override bool Match(TestItem testItem)
        {
            return remoteFilterItemWrapper.Match(testItem, testItem.GetParentChain(false));
        }

        [Serializable]
        private class RemoteFilterItemWrapper : RemotableObject
        {
            private readonly Func<TestItem, bool> matcher;

            public RemoteFilterItemWrapper(Func<TestItem, bool> matcher)
            {
                this.matcher = matcher;
            }

            public bool Match(TestItem testItem, List<TestNode> parentChain)
            {
                // Reverses the passed list in place. The first entry after reversal becomes the
                // item's parent, so a chain of [root, feature] sets item.Parent to feature and
                // feature.Parent to root.
                parentChain.Reverse();

                TestNode child = testItem;
                foreach (var parent in parentChain)
                {
                    child.Parent = parent;
                    child = parent;
                }

                return matcher(testItem);
            }
        }
    }
}
