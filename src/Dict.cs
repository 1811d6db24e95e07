/*
 * Keeps words as a trie of string parts. Each node knows its parent and depth, and every word's
 * last node is also kept in a flat list. Random picks split that list by depth into small words of
 * 4 to small parts and big words above small, and the split is cached until a new word is added or
 * small changes. Export and Load write and read the tree depth-first, and loading rebuilds
 * parents, depths and the word list.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Trie over word parts (letters or graphemes). Random words are read from a word's last node up to
/// the root, so their parts come back in reverse order.
/// </summary>
public class Dict
{
    public static int small = 6;

    class Node
    {
        public string part;
        public Node parent;
        public int depth;
        public bool word;
        public List<Node> next = new List<Node>();
    }

    Node root = new Node();
    List<Node> words = new List<Node>();
    List<Node> smalls, bigs;
    int split;

    public void Insert(string[] parts)
    {
        if (parts.Length == 0) return;
        Node n = root;
        foreach (string p in parts)
        {
            Node c = n.next.Find(x => x.part == p);
            if (c == null)
            {
                c = new Node { part = p, parent = n, depth = n.depth + 1 };
                n.next.Add(c);
            }
            n = c;
        }
        // A duplicate word is ignored, while a new one clears the cached split.
        if (n.word) return;
        n.word = true;
        words.Add(n);
        smalls = null;
    }

    public List<string> RandomSmallWord() { Split(); return Pick(smalls); }
    public List<string> RandomBigWord() { Split(); return Pick(bigs); }

    void Split()
    {
        if (smalls != null && split == small) return;
        split = small;
        // With small at 6, a 5-part word is small and a 7-part word is big. A word of 3 parts or
        // fewer is in neither list.
        smalls = words.FindAll(n => n.depth >= 4 && n.depth <= small);
        bigs = words.FindAll(n => n.depth > small);
    }

    static List<string> Pick(List<Node> from)
    {
        var r = new List<string>();
        if (from.Count == 0) return r;
        // The walk goes up from the chosen node, so parts come back last first: c, a, t returns t,
        // a, c. The root has no parent and is left out.
        for (Node n = from[UnityEngine.Random.Range(0, from.Count)]; n.parent != null; n = n.parent)
            r.Add(n.part);
        return r;
    }

    // Format: each node depth-first: part, is-a-word flag, number of children.
    public void Export(Stream s)
    {
        var w = new BinaryWriter(s, Encoding.UTF8, true);
        Write(w, root);
        w.Flush();
    }

    static void Write(BinaryWriter w, Node n)
    {
        // The root has no part, so it is written as an empty string, which Read ignores for the
        // root.
        w.Write(n.part ?? "");
        w.Write(n.word);
        w.Write(n.next.Count);
        foreach (Node c in n.next) Write(w, c);
    }

    public static Dict Load(Stream s)
    {
        var r = new BinaryReader(s, Encoding.UTF8, true);
        var d = new Dict();
        d.Read(r, d.root);
        return d;
    }

    void Read(BinaryReader r, Node n)
    {
        string part = r.ReadString();
        if (n.parent != null) n.part = part;
        n.word = r.ReadBoolean();
        if (n.word) words.Add(n);
        int count = r.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var c = new Node { parent = n, depth = n.depth + 1 };
            n.next.Add(c);
            Read(r, c);
        }
    }
}
