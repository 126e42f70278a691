// Stand-in for Grasshopper's Grasshopper.Kernel.Data (the CAD host's data trees): only the members this plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    /// <summary>The address of a branch in a data tree, e.g. {0;2}.</summary>
    public class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
    {
        private readonly int[] indices;

        public GH_Path(int index)
        {
            indices = new[] { index };
        }

        public GH_Path(GH_Path other)
        {
            indices = (int[])other.indices.Clone();
        }

        public GH_Path(params int[] indices)
        {
            this.indices = (int[])indices.Clone();
        }

        /// <summary>A new path with one more element at the end.</summary>
        public GH_Path AppendElement(int index) => new GH_Path(indices.Concat(new[] { index }).ToArray());

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(indices.Length, other.indices.Length); i++)
            {
                if (indices[i] != other.indices[i])
                    return indices[i].CompareTo(other.indices[i]);
            }
            return indices.Length.CompareTo(other.indices.Length);
        }

        public bool Equals(GH_Path other) => other != null && indices.SequenceEqual(other.indices);
        public override bool Equals(object obj) => Equals(obj as GH_Path);
        public override int GetHashCode() => indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", indices) + "}";
    }

    /// <summary>A data tree seen without its item type.</summary>
    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int PathCount { get; }
        int DataCount { get; }
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
    }

    /// <summary>A data tree: lists of items under sorted paths.</summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedDictionary<GH_Path, List<T>> branches = new SortedDictionary<GH_Path, List<T>>();

        public GH_Structure() { }

        public IList<GH_Path> Paths => branches.Keys.ToList();
        public int PathCount => branches.Count;
        public int DataCount => branches.Values.Sum(b => b.Count);

        public List<T> this[GH_Path path] => branches.TryGetValue(path, out var branch) ? branch : null;

        public IList get_Branch(GH_Path path) => this[path];

        /// <summary>The branch at the path, created empty when it is missing.</summary>
        public List<T> EnsurePath(GH_Path path)
        {
            if (!branches.TryGetValue(path, out var branch))
            {
                branch = new List<T>();
                branches.Add(new GH_Path(path), branch);
            }
            return branch;
        }

        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);

        public void Clear() => branches.Clear();

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => this.Cast<IGH_Goo>().Where(g => !skipNulls || g != null);

        public IEnumerator<T> GetEnumerator() => branches.Values.SelectMany(b => b).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => $"Tree ({PathCount} branches, {DataCount} items)";
    }
}
