/*
 * Runs the library end to end against one account. It tests the connection and prints the release,
 * then uploads a file, checks it out and back in, and marks it signed. Finally it downloads the
 * document and prints the folder path.
 */
using System;
using System.IO;
using TalreTo.bean;
using TalreTo.logic;

/// <summary>
/// Example of the TalreTo library: Example.exe SERVER_URI API_KEY FOLDER_ID FILE
/// </summary>
public static class Example {
    public static void Main(string[] args) {
        DocumentLogic dl = new DocumentLogic(new LDAccount { Uri = args[0], ApiKey = args[1] });
        long folderId = long.Parse(args[2]);
        string fileName = Path.GetFileName(args[3]);
        bool connected = dl.testConnection();
        Console.WriteLine("connection: " + connected);
        if (!connected)
            return;
        Console.WriteLine("release: " + dl.GetSystemInfo().release);
        long docId;
        // The file is opened again for the checkin because the first stream is closed once the
        // upload ends.
        using (FileStream fs = File.OpenRead(args[3]))
            docId = dl.CreateDocumentSimple(folderId, fileName, "en", fs);
        Console.WriteLine("uploaded " + fileName + " as document " + docId);
        // Checkout takes the folder and the file name, while Checkin takes the document id.
        dl.Checkout(folderId, fileName);
        using (FileStream fs = File.OpenRead(args[3]))
            dl.Checkin(docId, fileName, fs);
        Console.WriteLine("checked out and in");
        dl.MarkDocumentSigned(docId, "example certificate");
        Console.WriteLine("marked signed");
        MemoryStream content = new MemoryStream();
        dl.GetDocumentContent(docId, content, false);
        Console.WriteLine("downloaded " + content.Length + " bytes");
        Console.WriteLine("folder path: " + dl.GetFolderPath(folderId));
    }
}
