/*
 * Pairs a nullable note id with a signature; neither is set by default.
 */
using System;

namespace DriverApp.Domain
{
    public class ConsignmentNote
    {
        public Guid? Id { get; set; }
        public Signature Signature { get; set; }
    }
}
