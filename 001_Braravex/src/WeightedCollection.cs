/*
 * Stores items with float weights and keeps a running total. From these it computes the share of
 * weight matching a predicate, and it picks an item at random in proportion to its weight.
 */
using System.Collections.Generic;
using System.Linq;

namespace Braravex
{
    public class WeightedCollection<T>
    {
        public class Element<T1>
        {
            private readonly T1 obj;
            private readonly float weight;

            public Element(T1 obj, float weight)
            {
                this.obj = obj;
                this.weight = weight;
            }

            public T1 Obj
            {
                get { return this.obj; }
            }

            public float Weight
            {
                get { return this.weight; }
            }
        }

        /// <summary>
        /// Updated only by Add, so it always equals the sum of the weights of all elements added.
        /// </summary>
        private float totalWeight;
        private List<Element<T>> elements;

        public WeightedCollection()
        {
            this.elements = new List<Element<T>>();
        }

        public float TotalWeight
        {
            get { return this.totalWeight; }
        }

        public void Add(T obj, float weight)
        {
            Element<T> element = new Element<T>(obj, weight);
            this.elements.Add(element);
            this.totalWeight += weight;
        }

        public float GetWeightedSumConditional(System.Func<T, bool> condition)
        {
            return this.elements.Where(x => condition(x.Obj)).Sum(x => x.Weight);
        }

        public float GetPercentageConditional(System.Func<T, bool> condition)
        {
            float Wi = this.GetWeightedSumConditional(condition);
            float W = this.TotalWeight;
            // The share of total weight matching the condition. For example, weights 1 and 3 where
            // only the second matches gives 3/4 = 0.75. An empty collection gives 0/0, which is
            // NaN.
            float P = Wi / W;
            return P;
        }

        public T GetRandomWeighted(System.Random random)
        {
            // Scales a uniform value in [0,1) to [0, total). Each element then subtracts its
            // weight until the remainder falls inside one element. For example, with weights 1 and
            // 3 and a draw of 0.6, rnd is 2.4: the first element fails and leaves 1.4, and 1.4 < 3
            // picks the second.
            float rnd = (float)random.NextDouble() * this.totalWeight;
            foreach (var element in this.elements)
            {
                if (rnd < element.Weight)
                    return element.Obj;

                rnd -= element.Weight;
            }

            // Reached when there are no elements, because no element gets a chance to match.
            return default(T);
        }
    }
}
