namespace torveTia
{
    /// <summary>
    /// Array of <see cref="InternalMoMembershipUpdate"/> data objects.
    /// </summary>
    internal class InternalMoMembershipUpdateArray : VirtualInfrastructure.ArrayObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMoMembershipUpdateArray"/> class.
        /// </summary>
        public InternalMoMembershipUpdateArray()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMoMembershipUpdateArray"/> class.
        /// </summary>
        /// <param name="capacity">A value indicating the maximum number of elements the array 
        /// can contain.</param>
        public InternalMoMembershipUpdateArray(int capacity) : base(capacity)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMoMembershipUpdateArray"/> class 
        /// from the specified collection of <see cref="InternalMoMembershipUpdate"/> objects.
        /// </summary>
        /// <param name="c">Collection of <see cref="InternalMoMembershipUpdate"/> objects.</param>
        public InternalMoMembershipUpdateArray(InternalMoMembershipUpdate[] c)
            : base(c)
        {
        }
        
        /// <summary>
        /// Gets the element at the specified position in this array.
        /// </summary>
        /// <param name="index">A value indicating the position of the element.</param>
        /// <returns>Data object from the <see cref="InternalMoMembershipUpdate"/> group.</returns>
        public new InternalMoMembershipUpdate this[int index] {
            // The "as" cast yields null, not an exception, when the stored element is not an
            // InternalMoMembershipUpdate, so callers must check for null. The indexer is read-only
            // here; "new" hides the base indexer only when accessed through this type.
            get { return this.GetElement(index) as InternalMoMembershipUpdate; }
        }
        
        /// <summary>
        /// Appends the specified <see cref="InternalMoMembershipUpdate"/> object to this array.
        /// </summary>
        /// <param name="item">Data object from the <see cref="InternalMoMembershipUpdate"/> group.</param>
        public void Append(InternalMoMembershipUpdate item)
        {
            // Typed wrapper that restricts appended items to InternalMoMembershipUpdate; storage
            // and growth are left to the base array.
            base.Append(item);
        }
        
        /// <summary>
        /// Inserts the specified data object to this array at the specified position.
        /// </summary>
        /// <param name="index">A value indicating the position to insert.</param>
        /// <param name="val"><see cref="InternalMoMembershipUpdate"/> object to insert.</param>
        public void Insert(int index, InternalMoMembershipUpdate val)
        {
            // Only InternalMoMembershipUpdate values can be inserted through this overload; index
            // handling is left to the base Insert.
            base.Insert(index, val);
        }
        
        /// <summary>
        /// Removes the specified data object from this array.
        /// </summary>
        /// <param name="item">Data object from the <see cref="InternalMoMembershipUpdate"/> group.</param>
        public void Remove(InternalMoMembershipUpdate item)
        {
            // Only InternalMoMembershipUpdate values can be removed through this overload; what
            // happens when the item is absent is decided by the base Remove.
            base.Remove(item);
        }
        
        /// <summary>
        /// Converts the specified array of <see cref="InternalMoMembershipUpdate"/> objects to 
        /// the <see cref="InternalMoMembershipUpdateArray"/> array.
        /// </summary>
        /// <param name="rhs">Array of <see cref="InternalMoMembershipUpdate"/> objects.</param>
        /// <returns>Instance of the <see cref="InternalMoMembershipUpdateArray"/> class.</returns>
        public static implicit operator InternalMoMembershipUpdateArray(InternalMoMembershipUpdate[] rhs)
        {
            // Implicit conversion lets a plain InternalMoMembershipUpdate[] be passed wherever
            // this array type is expected. Each conversion builds a new instance through the array
            // constructor, so callers receive a distinct wrapper object every time.
            return new InternalMoMembershipUpdateArray(rhs);
        }
    }
}
