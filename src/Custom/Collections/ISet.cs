using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace Custom.Collections
{
    /// <summary>
    /// A set contract built on ICollection: each object is held at most once.
    /// </summary>
    public interface ISet : System.Collections.ICollection    
    {
        /// <summary>
        /// Adds the object to the set if it is not already
        /// in it.
        /// </summary>
        /// <param name="anObject">anObject.</param>
        void Add(Object anObject);

        /// <summary>
        /// Iteratively invokes the analog Add() for each
        /// object in the provided ICollection.
        /// </summary>
        /// <param name="objects">an ICollection of objects.</param>
        void AddRange(System.Collections.ICollection objects);

        /// <summary>
        /// Clears the contents of the receiving Set.
        /// </summary>
        void Clear();
       
        /// <summary>
        /// Determines whether the receiving Set contains the
        /// specified object.
        /// </summary>
        /// <param name="anObject">anObject.</param>
        bool Contains(Object anObject);

        /// <summary>
        /// Removes the specified object from the set.
        /// </summary>
        /// <param name="anObject">anObject.</param>
        void Remove(Object anObject);
    }
}
