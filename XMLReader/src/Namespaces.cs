// Namespaces the files import but never take a type from.
namespace WELSAVANLogger { }
namespace XMLReader.Database { }
