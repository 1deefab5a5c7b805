namespace torveTia {
   using VirtualInfrastructure;
   using VirtualInfrastructure.Soap.Interfaces;
   using Vmomi;
   using static Vmomi.Core.PropertyCollector;
   using VirtualInfrastructure.Utils;

   using xsd = System.Xml.Serialization;
   using Vmomi.Core;
}
