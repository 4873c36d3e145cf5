/*
 * Exception for a missing file; the constructors that take a path put that path into the message.
 */
using System;

namespace Braravex
{
    public class FileNotFoundException: Exception
    {
        public FileNotFoundException() {}

        public FileNotFoundException(string path): base($"File not found under Path: {path}") {}

        public FileNotFoundException(string path, Exception inner): base($"File not found under Path: {path}", inner) {}
    }
}
