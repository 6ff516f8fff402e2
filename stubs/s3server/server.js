// Stand-in for Amazon S3 in the tests and the example: the npm package s3rver on 127.0.0.1:4568,
// keeping its data in the folder named on the command line. Around s3rver's own middleware it closes
// two gaps that the AWS SDK meets: it decodes signed-chunk (aws-chunked) upload bodies before s3rver
// stores them, and it answers AbortMultipartUpload by removing the upload.
// Usage: node server.js DATA_FOLDER
'use strict';

const fs = require('fs');
const path = require('path');
const { Transform } = require('stream');
const S3rver = require('s3rver');

const port = 4568;

// Turns "<hex size>;chunk-signature=...\r\n<data>\r\n ... 0;chunk-signature=...\r\n\r\n" into the data.
function decodeChunks() {
  let pending = Buffer.alloc(0);
  let dataLeft = 0;
  let crlfLeft = 0;
  let ended = false;
  return new Transform({
    transform(block, encoding, callback) {
      pending = ended ? Buffer.alloc(0) : Buffer.concat([pending, block]);
      while (pending.length > 0 && !ended) {
        if (dataLeft > 0 || crlfLeft > 0) {
          const take = Math.min(dataLeft > 0 ? dataLeft : crlfLeft, pending.length);
          if (dataLeft > 0) {
            this.push(pending.subarray(0, take));
            dataLeft -= take;
          } else {
            crlfLeft -= take;
          }
          pending = pending.subarray(take);
          continue;
        }
        const lineEnd = pending.indexOf('\r\n');
        if (lineEnd < 0) break;
        const size = parseInt(pending.subarray(0, lineEnd).toString().split(';')[0], 16);
        pending = pending.subarray(lineEnd + 2);
        ended = size === 0;
        dataLeft = size;
        crlfLeft = 2;
      }
      callback();
    },
  });
}

function chunkedUploads(ctx, next) {
  const encodings = (ctx.get('content-encoding') || '').split(',').map(x => x.trim()).filter(Boolean);
  if (ctx.get('x-amz-content-sha256').startsWith('STREAMING-') || encodings.includes('aws-chunked')) {
    ctx.req = ctx.req.pipe(decodeChunks());
    ctx.request.headers['content-length'] = ctx.get('x-amz-decoded-content-length');
    const kept = encodings.filter(x => x !== 'aws-chunked');
    if (kept.length) ctx.request.headers['content-encoding'] = kept.join(',');
    else delete ctx.request.headers['content-encoding'];
  }
  return next();
}

function abortMultipartUpload(ctx, next) {
  if (ctx.method !== 'DELETE' || ctx.query.uploadId === undefined) return next();
  const bucket = ctx.path.split('/')[1];
  const uploads = ctx.store.getResourcePath(bucket, undefined, 'uploads');
  const uploadDir = path.join(uploads, path.basename(ctx.query.uploadId));
  if (!fs.existsSync(uploadDir)) {
    ctx.status = 404;
    ctx.body = { Error: { Code: 'NoSuchUpload', Message: 'The specified upload does not exist.' } };
    return undefined;
  }
  fs.rmSync(uploadDir, { recursive: true, force: true });
  ctx.status = 204;
  return undefined;
}

const directory = process.argv[2];
if (!directory) {
  console.error('usage: node server.js DATA_FOLDER');
  process.exit(2);
}
fs.mkdirSync(directory, { recursive: true });
const server = new S3rver({ address: '127.0.0.1', port, directory, silent: true });
// The last middleware is s3rver's router; the vhost middleware before it has set the bucket path.
server.middleware.splice(server.middleware.length - 1, 0, chunkedUploads, abortMultipartUpload);
server.run().then(
  address => console.log(`S3 stand-in listening on ${address.address}:${address.port}`),
  error => {
    console.error(error);
    process.exit(1);
  },
);
