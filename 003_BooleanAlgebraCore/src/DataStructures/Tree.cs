/*
 * Holds a binary tree whose nodes each carry a value and optional left and right children. Two
 * lazy breadth-first traversals walk it level by level with a queue, differing only in which child
 * is enqueued first. Contains searches using the left-first traversal, and TotalChildren counts
 * nodes recursively.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BooleanAlgebra.Core.DataStructures
{
    public class Tree<T>
    {
        public T Data { get; set; }

        public Tree<T> Left { get; set; }

        public Tree<T> Right { get; set; }

        public Tree(T data)
        {
            this.Data = data;
        }

        /// <summary>
        /// Yields nodes in level order: for root A with children B and C, and B with child D, the
        /// order is A, B, C, D, produced one node per step.
        /// </summary>
        public IEnumerable<Tree<T>> TraverseLeftToRight()
        {
            Queue<Tree<T>> queue = new Queue<Tree<T>>();
            queue.Enqueue(this);

            Tree<T> tree = null;
            while (queue.Count > 0)
            {
                tree = queue.Dequeue();

                if(tree.Left != null)
                {
                    queue.Enqueue(tree.Left);
                }

                if(tree.Right != null)
                {
                    queue.Enqueue(tree.Right);
                }

                yield return tree;
            }
        }

        /// <summary>
        /// Same level order but with the right child first, so the earlier example yields A, C, B,
        /// D.
        /// </summary>
        public IEnumerable<Tree<T>> TraverseRightToLeft()
        {
            Queue<Tree<T>> queue = new Queue<Tree<T>>();
            queue.Enqueue(this);

            Tree<T> tree = null;
            while (queue.Count > 0)
            {
                tree = queue.Dequeue();

                if (tree.Right != null)
                {
                    queue.Enqueue(tree.Right);
                }

                if (tree.Left != null)
                {
                    queue.Enqueue(tree.Left);
                }

                yield return tree;
            }
        }

        public int TotalChildren()
        {
            if(this == null)
            {
                return 0;
            }

            // Counts this node plus all its descendants, so a leaf returns 1 and a root with two
            // leaf children returns 3.
            return (Left == null ? 0 : Left.TotalChildren()) + (Right == null ? 0 : Right.TotalChildren()) + 1;
        }

        /// <summary>
        /// Stops at the first node whose Data satisfies the predicate; returns false if no node
        /// does.
        /// </summary>
        public bool Contains(Predicate<T> predicate)
        {
            bool found = false;
            foreach(Tree<T> tree in TraverseLeftToRight())
            {
                found = predicate(tree.Data);
                
                if (found)
                {
                    break;
                }
            }

            return found;
        }

        public override string ToString()
        {
            return Data.ToString();
        }
    }
}
