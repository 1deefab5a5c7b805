/*
 * Wraps ArrayObject as a list of VirtualSyntheticCard. Plain arrays convert into it implicitly,
 * the indexer only reads and casts each element back, and Append, Insert and Remove accept only
 * VirtualSyntheticCard before passing to the base, so callers need no casts of their own.
 */
namespace Dorsalix {
    using System;
    using Vmomi;
    using VirtualInfrastructure;

    [Serializable]
    public class VirtualSyntheticCardArray : ArrayObject {
        public VirtualSyntheticCardArray() { }
        public VirtualSyntheticCardArray(int capacity) : base(capacity) { }
        public VirtualSyntheticCardArray(VirtualSyntheticCard[] c) : base(c) { }
        public static implicit operator VirtualSyntheticCardArray(VirtualSyntheticCard[] rhs) {
            return new VirtualSyntheticCardArray(rhs);
        }
        
        public new VirtualSyntheticCard this[int index] {
            get { return (VirtualSyntheticCard) GetElement(index); }
        }
        public void Append(VirtualSyntheticCard item) { base.Append(item); }
        public void Insert(int index, VirtualSyntheticCard val) { base.Insert(index, val); }
        public void Remove(VirtualSyntheticCard item) { base.Remove(item); }
    }
}
